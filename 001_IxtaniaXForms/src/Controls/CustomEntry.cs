/*
 * Entry that stores a return-key choice and a key-press handler for other code to read. The
 * parameterless constructor sets the choice to DEFAULT.
 */
using System;
using Xamarin.Forms;
using Ixtania.XForms.Statics;

namespace Ixtania.XForms.Controls
{

    public class CustomEntry : Entry
    {
        public EventHandler KeyButtonPressed { get; set; }

        public CustomReturnButtonEnum returnButton;

        public CustomEntry()
        {
            returnButton = CustomReturnButtonEnum.DEFAULT;
        }

        public CustomEntry(CustomReturnButtonEnum returnButton)
        {
            this.returnButton = returnButton;
        }
    }
}
