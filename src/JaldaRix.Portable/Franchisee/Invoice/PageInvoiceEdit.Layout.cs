/*
 * Builds the invoice page's whole view tree in code: a header with the client's name, birth date
 * and age plus a download icon, a scrolling invoice form with an add icon and item list, and ADD
 * and DELETE buttons below it. Everything sits inside the busy indicator, which becomes the page
 * content. Taps, clicks and list events are wired to handlers here.
 */
using FontAwesome;
using JaldaRix.Core.Model;
using Telerik.XamarinForms.DataControls;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace JaldaRix.Portable.Franchisee.Invoice
{
    public partial class PageInvoiceEdit : ContentPage
    {
        private RadBusyIndicator BusyIndicator;
        private Label lblName;
        private Label lblBirthDate;
        private Label lblAge;
        private Image imgDownload;
        private RadEntry TxtInvoiceNo;
        private RadEntry TxtCommunityCareAgency;
        private Picker ddlInvoice;
        private RadEntry TxtBillStreetAdd;
        private RadEntry TxtBillCity;
        private RadEntry TxtBillState;
        private RadEntry TxtBillEmail;
        private DatePicker DtpInvoiceDate;
        private DatePicker DtpDueDate;
        private RadEntry TxtTerms;
        private RadEntry TxtBalance;
        private RadEntry TxtBillingFacilityName;
        private RadEntry TxtRemarks;
        private Image imgAddAction;
        private Label lblNoData;
        private RadListView listView;
        private RadButton BtnUpdate;
        private RadButton BtnDelete;

        /// <summary>
        /// The list view is added to the same grid cell after the no-data panel, so it draws on top
        /// of that panel.
        /// </summary>
        private void InitializeComponent()
        {
            var headerColor = Color.FromRgb(30, 49, 90);
            var iconFontFamily = (string)Application.Current.Resources["FontAwesomeSolid"];

            BusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 50,
                AnimationContentWidthRequest = 50,
                AnimationContentColor = headerColor,
                AnimationType = AnimationType.Animation7,
                IsBusy = false,
                BusyContent = new Label { Text = "Loading" }
            };

            // Header with the client's name, birth date and age
            lblName = new Label
            {
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            };
            lblBirthDate = new Label { TextColor = Color.White, FontSize = 15 };
            lblAge = new Label { TextColor = Color.White, FontSize = 15 };

            var birthDateRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Children =
                {
                    new Label
                    {
                        TextColor = Color.White,
                        Text = "Date of Birth:",
                        FontSize = 15,
                        FontAttributes = FontAttributes.Bold,
                        Padding = new Thickness(0, 0, 8, 0)
                    },
                    lblBirthDate,
                    new Label
                    {
                        TextColor = Color.White,
                        Text = "Age:",
                        FontAttributes = FontAttributes.Bold,
                        FontSize = 15
                    },
                    lblAge
                }
            };

            var nameBlock = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                Children = { lblName, birthDateRow }
            };

            var nameContainer = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10, 0, 0, 10),
                Children = { nameBlock }
            };

            var headerBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = headerColor,
                Children = { nameContainer }
            };

            var downloadTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            downloadTap.Tapped += imgDownload_OnClicked;
            imgDownload = new Image
            {
                Margin = new Thickness(0, 10, 10, 10),
                Source = new FontImageSource
                {
                    FontFamily = iconFontFamily,
                    Glyph = "\uF019",
                    Color = Color.Blue
                }
            };
            imgDownload.GestureRecognizers.Add(downloadTap);

            var downloadBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Children = { imgDownload }
            };

            var header = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Children = { headerBar, downloadBar }
            };

            // Invoice form
            TxtInvoiceNo = new RadEntry { WidthRequest = 300 };
            TxtCommunityCareAgency = new RadEntry { WidthRequest = 300 };
            ddlInvoice = new Picker { Title = "Select Tier" };
            ddlInvoice.SetBinding(Picker.SelectedItemProperty, new Binding("InvoiceLevel", BindingMode.TwoWay));
            TxtBillStreetAdd = new RadEntry { WidthRequest = 300 };
            TxtBillCity = new RadEntry { WidthRequest = 300 };
            TxtBillState = new RadEntry { WidthRequest = 300 };
            TxtBillEmail = new RadEntry { WidthRequest = 300 };
            DtpInvoiceDate = new DatePicker { Format = "MM/dd/yyyy" };
            DtpDueDate = new DatePicker { Format = "MM/dd/yyyy" };
            TxtTerms = new RadEntry { WidthRequest = 300 };
            TxtBalance = new RadEntry { WidthRequest = 300 };
            TxtBillingFacilityName = new RadEntry { WidthRequest = 300 };
            TxtRemarks = new RadEntry { WidthRequest = 300 };

            var addTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            addTap.Tapped += imgAddInvoice_OnClicked;
            imgAddAction = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 10, 10, 10),
                Source = new FontImageSource
                {
                    FontFamily = iconFontFamily,
                    Glyph = FontAwesomeSolid.PlusCircle,
                    Color = Color.Green
                }
            };
            imgAddAction.GestureRecognizers.Add(addTap);

            var addBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Children = { imgAddAction }
            };

            lblNoData = new Label { Text = "No data", IsVisible = false };
            var noDataPanel = new StackLayout
            {
                Margin = new Thickness(10),
                Children = { lblNoData }
            };

            listView = new RadListView { BindingContext = new FacilityResidentDocument() };
            listView.RefreshRequested += RefreshRequested;
            listView.ItemTapped += ListView_ItemTapped;

            var listGrid = new Grid { Margin = new Thickness(0, 0, 0, 0) };
            listGrid.Children.Add(noDataPanel);

            var listPanel = new StackLayout { Children = { listGrid } };

            var form = new StackLayout
            {
                Margin = new Thickness(10, 10, 10, 10),
                Children =
                {
                    CreateFieldLabel("Invoice No:", 14),
                    TxtInvoiceNo,
                    CreateFieldLabel("Community Care Agency:", 14),
                    TxtCommunityCareAgency,
                    CreateFieldLabel("Tier:", 12),
                    ddlInvoice,
                    CreateFieldLabel("Bill Street Address:", 14),
                    TxtBillStreetAdd,
                    CreateFieldLabel("Bill City:", 14),
                    TxtBillCity,
                    CreateFieldLabel("Bill State:", 14),
                    TxtBillState,
                    CreateFieldLabel("Bill Email:", 14),
                    TxtBillEmail,
                    CreateFieldLabel("Invoice Date:", 14),
                    DtpInvoiceDate,
                    CreateFieldLabel("Due Date:", 14),
                    DtpDueDate,
                    CreateFieldLabel("Terms:", 14),
                    TxtTerms,
                    CreateFieldLabel("Balance Due:", 14),
                    TxtBalance,
                    CreateFieldLabel("Billing Facility Name:", 14),
                    TxtBillingFacilityName,
                    CreateFieldLabel("Remarks:", 14),
                    TxtRemarks,
                    new Label
                    {
                        FontSize = 14,
                        HorizontalTextAlignment = TextAlignment.Center,
                        FontAttributes = FontAttributes.Bold,
                        BackgroundColor = Color.Blue,
                        TextColor = Color.White,
                        Text = "Invoice Details"
                    },
                    addBar,
                    listPanel
                }
            };

            var scroll = new ScrollView { Content = form };
            var formContainer = new StackLayout { Children = { scroll } };

            // Action buttons
            BtnUpdate = new RadButton
            {
                WidthRequest = 60,
                HeightRequest = 60,
                Text = "ADD",
                FontSize = 18,
                TextColor = Color.White,
                BackgroundColor = Color.Green
            };
            BtnUpdate.Clicked += BtnUpdate_OnClicked;
            Grid.SetRow(BtnUpdate, 1);

            BtnDelete = new RadButton
            {
                WidthRequest = 60,
                HeightRequest = 60,
                Text = "DELETE",
                FontSize = 18,
                TextColor = Color.White,
                BackgroundColor = Color.Red
            };
            BtnDelete.Clicked += BtnDelete_OnClicked;
            Grid.SetRow(BtnDelete, 2);

            var layoutGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };

            var rootLayout = new StackLayout { Children = { header, layoutGrid } };

            // Templates
            var busyContentTemplate = new ControlTemplate();
            var busyContentLoader = new BusyContentTemplateLoader
            {
                parentValues = new object[] { busyContentTemplate, BusyIndicator, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)busyContentTemplate).LoadTemplate = busyContentLoader.LoadDataTemplate;
            BusyIndicator.BusyContentTemplate = busyContentTemplate;

            var itemTemplate = new DataTemplate();
            var itemTemplateLoader = new ListItemTemplateLoader
            {
                parentValues = new object[]
                {
                    itemTemplate, listView, listGrid, listPanel, form, scroll, formContainer,
                    layoutGrid, rootLayout, BusyIndicator, this
                },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)itemTemplate).LoadTemplate = itemTemplateLoader.LoadDataTemplate;
            listView.ItemTemplate = itemTemplate;

            listGrid.Children.Add(listView);

            layoutGrid.Children.Add(formContainer);
            layoutGrid.Children.Add(BtnUpdate);
            layoutGrid.Children.Add(BtnDelete);

            BusyIndicator.Content = rootLayout;

            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            Title = "Add New Invoice";
            Content = BusyIndicator;
        }

        /// <summary>
        /// Gives every form caption the same bold style; only the font size varies.
        /// </summary>
        private static Label CreateFieldLabel(string text, double fontSize)
        {
            return new Label
            {
                FontSize = fontSize,
                FontAttributes = FontAttributes.Bold,
                Text = text
            };
        }
    }
}
