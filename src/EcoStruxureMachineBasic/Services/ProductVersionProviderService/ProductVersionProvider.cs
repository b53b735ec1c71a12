/*
 * Reports which product families are deployed by comparing a version file's text with SHA-1 hashes
 * of family names. The constructor finds the file path in a local machine registry value and
 * throws if no file exists there. Each query rereads the file and keeps every known family whose
 * lowercase hex hash equals the whole text.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace JaldeMex.Automation.SoMachineBasic.Services.ProductVersionProviderService
{
    /// <summary>
    ///     Provides productdeployment versions read from the installed version file.
    /// </summary>
    public class ProductVersionProvider : IProductVersionProvider
    {
        private const string RegistryLocalMachineInstallPath = "HKEY_LOCAL_MACHINE\\SOFTWARE\\JaldeMex\\";
        private const string ProductRegistryName = "EcoStruxure Machine Expert - Basic";
        private const string ProductVersion = "ProductVersion";
        private const string VersionPathKey = "VersionPath";
        private const string M221FamilyName = "M221";
        private const string XintuFamilyName = "Xintu";

        /// <summary>
        /// Checked only at construction; the file is reread on every query.
        /// </summary>
        private readonly string _productVersionPath;

        public ProductVersionProvider()
        {
            string registryKeyPath = string.Concat(RegistryLocalMachineInstallPath, ProductRegistryName, "\\", ProductVersion);
            // A missing key makes GetValue return null, and a non-string value becomes null
            // through the cast; File.Exists(null) is false, so both cases throw.
            _productVersionPath = Registry.GetValue(registryKeyPath, VersionPathKey, null) as string;
            if (!File.Exists(_productVersionPath))
            {
                throw new InvalidOperationException("The product version is corrupted");
            }
        }

        public IEnumerable<FamilyType> GetProductVersionsDeployed()
        {
            List<FamilyType> deployedFamilies = new List<FamilyType>();
            // The whole text is compared, so a trailing newline after the hash stops any match.
            string versionDecoded = GetVersionDecoded(_productVersionPath);
            foreach (FamilyType familyType in GetAllFamiliesKnown())
            {
                string familyName = FamilyTypeToFamilyNameConverter(familyType);
                if (ValidateHash(versionDecoded, GetSha1HashData(familyName)))
                {
                    deployedFamilies.Add(familyType);
                }
            }
            return deployedFamilies;
        }

        public IList<FamilyType> GetAllFamiliesKnown()
        {
            // An array is returned, so the list cannot grow; today this yields M221 and Xintu.
            return Enum.GetValues(typeof(FamilyType))
                       .Cast<FamilyType>()
                       .Where(familyType => familyType != FamilyType.Unknown)
                       .ToArray();
        }

        private static string FamilyTypeToFamilyNameConverter(FamilyType familyType)
        {
            if (familyType == FamilyType.Xintu)
            {
                return XintuFamilyName;
            }
            if (familyType == FamilyType.M221)
            {
                return M221FamilyName;
            }
            // Reached only by Unknown, which GetAllFamiliesKnown filters out.
            return string.Empty;
        }

        private static string GetVersionDecoded(string versionFilePath)
        {
            using (StreamReader reader = new StreamReader(versionFilePath))
            {
                return reader.ReadToEnd();
            }
        }

        private static string GetSha1HashData(string data)
        {
            SHA1 sha1 = new SHA1CryptoServiceProvider();
            byte[] hash = sha1.ComputeHash(Encoding.Default.GetBytes(data));
            StringBuilder builder = new StringBuilder(hash.Length);
            foreach (byte value in hash)
            {
                // Two lowercase hex digits per byte: byte 10 becomes "0a", and the 20-byte digest
                // becomes 40 characters.
                builder.Append(value.ToString("x2"));
            }
            return builder.ToString();
        }

        private static bool ValidateHash(string originalHash, string deductedHash)
        {
            // Ordinal comparison is case-sensitive, so uppercase hex in the file does not match.
            return string.CompareOrdinal(originalHash, deductedHash) == 0;
        }
    }
}
