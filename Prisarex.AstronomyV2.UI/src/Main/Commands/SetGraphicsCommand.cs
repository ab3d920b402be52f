/*
 * Command that turns its parameter into a graphics quality and applies it through the main view
 * model.
 */
using System;
using Prisarex.AstronomyV2.UI.Controls.Base.Commands;
using Prisarex.AstronomyV2.UI.Controls.Main.ViewModels;

namespace Prisarex.AstronomyV2.UI.Controls.Main.Commands
{
    public class SetGraphicsCommand : CommandBase
    {


        #region Fields

        private readonly MainViewModel _vm;

        #endregion

        #region Constructor

        public SetGraphicsCommand(MainViewModel vm)
        {
            _vm = vm;
        }

        #endregion

        #region Overrides

        public override void Execute(object parameter)
        {
            // The parameter's text must exactly match a GraphicsQuality member name. A null
            // parameter or an unknown name throws rather than being ignored.
            var type = (Enums.GraphicsQuality)Enum.Parse(typeof(Enums.GraphicsQuality), parameter.ToString());
            _vm.SetGraphics(type);
        }

        #endregion


    }
}
