/*
 * Lists every family the provider knows and marks each as deployed or not by checking it against
 * the deployed families, which are read once before the loop.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JaldeMex.Automation.SoMachineBasic.Services.ProductVersionProviderService;

namespace JaldeMex.Automation.SoMachineBasic.Examples
{
    /// <summary>
    ///     Prints each known family and whether it is deployed.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            IProductVersionProvider provider = new ProductVersionProvider();
            // Materialized once so that each Contains check in the loop searches this list rather
            // than enumerating the provider's sequence again.
            List<FamilyType> deployed = provider.GetProductVersionsDeployed().ToList();
            foreach (FamilyType familyType in provider.GetAllFamiliesKnown())
            {
                Console.WriteLine("{0}: {1}", familyType, deployed.Contains(familyType) ? "deployed" : "not deployed");
            }
        }
    }
}
