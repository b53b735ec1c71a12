using System.Collections.Generic;

namespace JaldeMex.Automation.SoMachineBasic.Services.ProductVersionProviderService
{
    /// <summary>
    ///     Provides productdeployment versions
    /// </summary>
    public interface IProductVersionProvider
    {
        /// <summary>
        ///     Retrieves the deployed product versions.
        /// </summary>
        /// <returns>
        ///     the FamilyType of each deployed family
        /// </returns>
        IEnumerable<FamilyType> GetProductVersionsDeployed();

        /// <summary>
        ///     Retrieve all Families known by product version provider.
        /// </summary>
        /// <returns>
        ///     an array of FamilyType of all know families
        /// </returns>
        IList<FamilyType> GetAllFamiliesKnown();
    }
}
