/*
 * Declares SubsidyOrder, a class whose only member is an empty parameterless constructor.
 */
namespace QuasaRio.Payment.Gateway.Models.Subsidy
{
    public class SubsidyOrder
    {
        public SubsidyOrder()
        {
        }
    }
}
