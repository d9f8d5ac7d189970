using System.Linq;
using System.Reflection;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers;
using Evvofen.ObvoRa.ConfigurationObjects.Controllers.Interfaces;
using Xunit;

namespace Evvofen.ObvoRa.ConfigurationObjects.Tests
{
    // Loading saved controller entries back into controllers.
    public class ControllerLoadTests
    {
        [Fact]
        public void SavedControllersLoadBackAsTheirOwnKind()
        {
            // VACS.ParseModel names WPF types, so the controller loader it calls is reached directly.
            var fromModel = typeof(Controller).GetMethod("FromModel", BindingFlags.NonPublic | BindingFlags.Static);
            var vacs = new VACS();
            foreach (IController saved in new Controller[] { new AcsLifeline(vacs), new VacsLifeline(vacs), new Remote8000Controller(vacs), new Remote5400Controller(vacs) })
            {
                var model = new Model.VacsController();
                saved.ApplyToModel(model);
                Assert.IsType(saved.GetType(), fromModel.Invoke(null, new object[] { vacs, model }));
            }
        }
    }
}
