/*
 * Describes a task button by name, icon, target page name and color; the full constructor builds
 * the icon from an icon name and sets a default color.
 */
using JaldaRix.NetFramework.Model;
using JaldaRix.Portable.Services;
using System.Drawing;

namespace JaldaRix.Portable.Models
{
    public class TASKButton : NotifyPropertyChanged
    {
        public ImageSource Icon { get; set; }

        public string Name { get; set; }

        public string PageName { get; set; }

        public string Color { get; set; }

        public TASKButton(string name, string iconName, string pageName = null, string color = null)
        {
            Name = name;
            Icon = new ImageSource(iconName);
            PageName = pageName;
            // A null color becomes "#000000" (black); an empty string is kept as given.
            Color = color ?? "#000000";
        }
        public TASKButton()
        {

        }
    }
}
