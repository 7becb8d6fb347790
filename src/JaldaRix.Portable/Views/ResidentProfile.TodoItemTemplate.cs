/*
 * Builds the row template for a Telerik list view on the resident profile page: each row is a
 * two-column grid with a checkbox on the left and the activity name and setup time on the right.
 * Row data reaches the controls through bindings to each item's RowCheck, FullActivityName and
 * StrTime properties, and checkbox changes go to the page's CheckedChanged handler.
 */
using Telerik.XamarinForms.DataControls.ListView;
using Xamarin.Forms;

namespace JaldaRix.Portable.Views
{
    public partial class ResidentProfile : ContentPage
    {
        /// <summary>
        /// The lambda is not run here; the DataTemplate calls it each time the list needs a new
        /// cell, so every row gets its own controls, bindings and event subscription.
        /// </summary>
        DataTemplate CreateTodoItemTemplate() => new DataTemplate(() =>
        {
            var rowCheckBox = new CheckBox();
            // Two-way binding writes a user's tick back to the item's RowCheck, and the
            // CheckedChanged handler fires whenever IsChecked changes, including when a binding
            // sets it as a cell is bound.
            rowCheckBox.SetBinding(CheckBox.IsCheckedProperty, "RowCheck", BindingMode.TwoWay);
            rowCheckBox.CheckedChanged += CheckBox_OnCheckedChanged;
            rowCheckBox.HorizontalOptions = LayoutOptions.CenterAndExpand;

            var activityNameLabel = new Label
            {
                FontSize = 14,
                TextColor = Color.DarkBlue,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start
            };
            activityNameLabel.SetBinding(Label.TextProperty, "FullActivityName");

            var timeLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold
            };
            timeLabel.SetBinding(Label.TextProperty, "StrTime");

            var checkBoxGrid = new Grid
            {
                BackgroundColor = Color.WhiteSmoke,
                Children =
                {
                    rowCheckBox
                }
            };
            // Without SetColumn both child grids would default to column 0 of the outer grid and
            // overlap; this one takes the fixed 35-unit column.
            Grid.SetColumn(checkBoxGrid, 0);

            var detailsGrid = new Grid
            {
                BackgroundColor = Color.WhiteSmoke,
                Children =
                {
                    new StackLayout
                    {
                        Orientation = StackOrientation.Vertical,
                        Spacing = 0,
                        Children =
                        {
                            activityNameLabel,
                            new StackLayout
                            {
                                Orientation = StackOrientation.Horizontal,
                                Children =
                                {
                                    new Label
                                    {
                                        FontSize = 14,
                                        FontAttributes = FontAttributes.Bold,
                                        Text = "Setup Time:",
                                        HorizontalOptions = LayoutOptions.Start
                                    },
                                    timeLabel
                                }
                            }
                        }
                    }
                }
            };
            Grid.SetColumn(detailsGrid, 1);

            // The single row is fixed at 70 units, and the star column takes whatever width is
            // left after the 35-unit checkbox column, for example 325 units on a 360-wide list.
            return new ListViewTemplateCell
            {
                View = new Grid
                {
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(70, GridUnitType.Absolute) },
                    },
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(35, GridUnitType.Absolute) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },

                    Children =
                    {
                        checkBoxGrid,
                        detailsGrid
                    }
                }
            };
        });
    }
}
