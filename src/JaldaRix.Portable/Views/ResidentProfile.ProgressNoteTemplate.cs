/*
 * Builds the list item template in code: one fixed-height grid row holds a light green card whose
 * vertical stack puts a header row of two bold labels above a description label. Each label binds
 * by property name (EnteredBy, ProgressNoteDate, Description) to the item, and the finished grid
 * is wrapped in a Telerik ListViewTemplateCell.
 */
using JaldaRix.Portable.Models;
using JaldaRix.Portable.Services;
using System.Collections.Generic;
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Views
{
    public partial class ResidentProfile : ContentPage
    {
        // Item template of the progress note list: author and date on top, description below.
        private static object LoadProgressNoteTemplate()
        {
            // Both platform entries below use 94, so the row is 94 units tall on iOS, Android and
            // UWP alike.
            var rowHeight = new OnPlatform<GridLength>();
            rowHeight.Platforms.Add(new On { Platform = new List<string> { "iOS" }, Value = new GridLength(94) });
            rowHeight.Platforms.Add(new On { Platform = new List<string> { "Android", "UWP" }, Value = new GridLength(94) });

            var layout = new Grid
            {
                ColumnSpacing = 0,
                RowSpacing = 5
            };
            // The single row takes its height from rowHeight; the card's 5-unit top and bottom
            // margins fall inside these 94 units.
            layout.RowDefinitions.Add(new RowDefinition { Height = rowHeight });

            var card = new Grid
            {
                BackgroundColor = Color.FromHex("#E6FFE6"),
                Margin = new Thickness(0, 5, 0, 5)
            };

            // Side margins of 5 keep the text off the card's left and right edges.
            var content = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(5, 0, 5, 0)
            };

            var header = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };

            var enteredByLabel = new Label
            {
                FontSize = 12,
                TextColor = Color.DarkBlue,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start
            };
            enteredByLabel.SetBinding(Label.TextProperty, "EnteredBy");
            header.Children.Add(enteredByLabel);

            // EndAndExpand lets this label take the remaining header width and sit at its right
            // end, so the date appears opposite the author.
            var dateLabel = new Label
            {
                FontSize = 12,
                TextColor = Color.DarkBlue,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            dateLabel.SetBinding(Label.TextProperty, "ProgressNoteDate");
            header.Children.Add(dateLabel);

            content.Children.Add(header);

            var descriptionLabel = new Label
            {
                FontSize = 12
            };
            descriptionLabel.SetBinding(Label.TextProperty, "Description");
            content.Children.Add(descriptionLabel);

            card.Children.Add(content);
            layout.Children.Add(card);

            // The grid becomes the cell's View, so it is what each row of the list shows.
            return new ListViewTemplateCell { View = layout };
        }
    }
}
