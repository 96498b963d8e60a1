/*
 * Class with only an empty constructor, holding no state.
 */
namespace TelnoTor.Mobile.MelleMex.ViewModels.Job
{
    class GeneratePrimaryCSViewModel
    {
        public GeneratePrimaryCSViewModel()
        {
           
        }
    }
}
