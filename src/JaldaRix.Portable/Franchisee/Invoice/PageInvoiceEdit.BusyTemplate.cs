/*
 * Gives the invoice edit page a busy overlay built in code. The constructor loads the XAML, then
 * swaps the busy indicator's content template for one from CreateBusyContentTemplate. That
 * template stacks the indicator's animation above its busy content, both bound from the templated
 * parent.
 */
using System.Runtime.Serialization.Json;
using JaldaRix.Core;
using Telerik.XamarinForms.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JaldaRix.Portable.Franchisee.Invoice
{
    public partial class PageInvoiceEdit : ContentPage
    {
        public PageInvoiceEdit()
        {
            InitializeComponent();
            // Must run after InitializeComponent, which creates BusyIndicator.
            BusyIndicator.BusyContentTemplate = CreateBusyContentTemplate();
        }

        // Builds the busy content from the template below.
        private sealed class BusyContentTemplateLoader
        {
            public object[] parentValues;
            public object root;

            /// <summary>
            /// Each call builds a new template and a fresh Grid from it.
            /// </summary>
            public object LoadDataTemplate() => CreateBusyContentTemplate().CreateContent();
        }

        internal static ControlTemplate CreateBusyContentTemplate()
        {
            return new ControlTemplate(() =>
            {
                var grid = new Grid
                {
                    Margin = new Thickness(0, 120, 0, 0)
                };
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                // The star row takes the leftover height, so the two auto rows stay packed at the
                // top under the 120-unit margin.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

                var animationPresenter = new ContentPresenter();
                animationPresenter.SetBinding(ContentPresenter.ContentProperty,
                    new Binding("AnimationContent", source: RelativeBindingSource.TemplatedParent));
                // No row is set, so it stays in row 0, above the busy content.
                grid.Children.Add(animationPresenter);

                var busyPresenter = new ContentPresenter
                {
                    HorizontalOptions = LayoutOptions.Center
                };
                Grid.SetRow(busyPresenter, 1);
                busyPresenter.SetBinding(ContentPresenter.ContentProperty,
                    new Binding("BusyContent", source: RelativeBindingSource.TemplatedParent));
                grid.Children.Add(busyPresenter);

                return grid;
            });
        }
    }
}
