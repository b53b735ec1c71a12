/*
 * Tests the provider against the machine registry. Each test writes the VersionPath value under
 * the key before constructing a provider, because construction is expected to read that path and
 * to throw when the file is missing.
 */
using System;
using System.IO;
using JaldeMex.Automation.SoMachineBasic.Services.ProductVersionProviderService;
using Microsoft.Win32;
using Xunit;

namespace JaldeMex.Automation.SoMachineBasic.Tests
{
    /// <summary>
    ///     Goes through <see cref="ProductVersionProvider" /> with the registry value the installer writes.
    /// </summary>
    public class ProductVersionProviderTests
    {
        /// <summary>
        /// Full path with the hive, which Registry.SetValue requires; writing under
        /// HKEY_LOCAL_MACHINE normally needs administrative rights.
        /// </summary>
        private const string ProductVersionKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\JaldeMex\\EcoStruxure Machine Expert - Basic\\ProductVersion";

        [Theory]
        [InlineData("d9fda4b932d2dd261d9c6009e63ad586b6ab6dfc", FamilyType.Xintu)]
        [InlineData("0998b592976dbb4db9bed6ed9880e7fed963f2de", FamilyType.M221)]
        public void GetProductVersionsDeployed_ReturnsTheFamilyWhoseHashIsTheFile(string hash, FamilyType expected)
        {
            string versionFile = Path.GetTempFileName();
            // The hash is written as the whole file content with no newline, and exactly one
            // deployed family is expected.
            File.WriteAllText(versionFile, hash);
            Registry.SetValue(ProductVersionKey, "VersionPath", versionFile);

            Assert.Equal(expected, Assert.Single(new ProductVersionProvider().GetProductVersionsDeployed()));
        }

        [Fact]
        public void GetAllFamiliesKnown_ReturnsM221ThenXintu()
        {
            // A new empty temp file, so the version file exists.
            Registry.SetValue(ProductVersionKey, "VersionPath", Path.GetTempFileName());

            Assert.Equal(new[] { FamilyType.M221, FamilyType.Xintu }, new ProductVersionProvider().GetAllFamiliesKnown());
        }

        [Fact]
        public void Constructor_ThrowsWhenTheVersionFileIsMissing()
        {
            // A GUID-named path in the temp folder that is never created.
            Registry.SetValue(ProductVersionKey, "VersionPath", Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));

            Assert.Throws<InvalidOperationException>(() => new ProductVersionProvider());
        }
    }
}
