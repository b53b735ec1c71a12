/*
 * Product families checked for deployment; Unknown is excluded from the known family list.
 */
namespace JaldeMex.Automation.SoMachineBasic.Services.ProductVersionProviderService
{
    public enum FamilyType
    {
        Unknown,
        M221,
        Xintu
    }

}
