/*
 * Builds the item template for a Telerik list view on the resident profile page, turning each
 * bound item into a light gray card. The card shows the activity name and time on one row, then
 * days, comments and who did it, stacked vertically. The factory lambda rebuilds the view tree for
 * each cell the list creates, and all text comes from bindings to the item's properties. The outer
 * grid's single row height is chosen per platform.
 */
using System.Collections.Generic;
using JaldaRix.Portable.ViewModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using RestSharp;
using Xamarin.Essentials;
using JaldaRix.Core.Model;
using Telerik.XamarinForms.DataControls.ListView;

namespace JaldaRix.Portable.Views
{
	public partial class ResidentProfile : ContentPage
    {
        /// <summary>
        /// Static, so it touches no page state; the returned template only takes effect once a
        /// caller assigns it to a list's item template.
        /// </summary>
        private static DataTemplate CreateActivityItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var activityName = new Label
                {
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start
                };
                // Binding paths are strings resolved against each cell's BindingContext at
                // runtime, so a renamed property leaves the label blank with no compile error.
                activityName.SetBinding(Label.TextProperty, "FullActivityName");

                // EndAndExpand lets the time label take the header row's leftover width, pushing
                // it to the right edge opposite the name.
                var activityTime = new Label
                {
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                activityTime.SetBinding(Label.TextProperty, "StrTime");

                var headerLayout = new StackLayout
                {
                    Orientation = StackOrientation.Horizontal
                };
                headerLayout.Children.Add(activityName);
                headerLayout.Children.Add(activityTime);

                var days = new Label
                {
                    FontSize = 12
                };
                days.SetBinding(Label.TextProperty, "Days");

                var comments = new Label
                {
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start
                };
                comments.SetBinding(Label.TextProperty, "Comments");

                var doneBy = new Label
                {
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    HorizontalOptions = LayoutOptions.Start
                };
                doneBy.SetBinding(Label.TextProperty, "FullDoneBy");

                var contentLayout = new StackLayout
                {
                    Orientation = StackOrientation.Vertical,
                    Margin = new Thickness(5, 0, 5, 0)
                };
                contentLayout.Children.Add(headerLayout);
                contentLayout.Children.Add(days);
                contentLayout.Children.Add(comments);
                contentLayout.Children.Add(doneBy);

                var card = new Grid
                {
                    BackgroundColor = Color.LightGray,
                    Margin = new Thickness(0, 5, 0, 5)
                };
                card.Children.Add(contentLayout);

                // The row height is picked at runtime, 84 on iOS and 94 on Android and UWP;
                // because the row has a fixed absolute height, adding labels to the card may need
                // these values raised.
                var rowHeight = new OnPlatform<GridLength>();
                rowHeight.Platforms.Add(new On
                {
                    Platform = new List<string> { Device.iOS },
                    Value = new GridLength(84)
                });
                rowHeight.Platforms.Add(new On
                {
                    Platform = new List<string> { Device.Android, Device.UWP },
                    Value = new GridLength(94)
                });

                var rootGrid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 5
                };
                rootGrid.RowDefinitions.Add(new RowDefinition { Height = rowHeight });
                rootGrid.Children.Add(card);

                // The list view takes a ListViewTemplateCell, whose View is the root grid built
                // above.
                return new ListViewTemplateCell
                {
                    View = rootGrid
                };
            });
        }
    }
}
