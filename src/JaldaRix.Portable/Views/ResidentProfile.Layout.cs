/*
 * Builds the resident profile page in code: a busy indicator wraps a grid with a header of
 * resident details and a report-download popup, above a three-tab view of pull-to-refresh lists.
 * Taps, refreshes and tab changes go to handlers in the rest of the class.
 */
using JaldaRix.Core.Model;
using FontAwesome;
using RestSharp;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Telerik.XamarinForms.Primitives;
using Telerik.XamarinForms.PdfViewer;
using Telerik.XamarinForms.DataControls;
using Essentials = Xamarin.Essentials;
using System.Net.Http;
using Plugin.Permissions.Abstractions;
using Plugin.Permissions;
using ImageCircle.Forms.Plugin.Abstractions;
using iOSSpecific = Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace JaldaRix.Portable.Views
{
    public partial class ResidentProfile : ContentPage
    {
        /// <summary>
        /// The page's whole Content, so setting IsBusy covers every control at once.
        /// </summary>
        private RadBusyIndicator BusyIndicator;
        private CircleImage imgProfile;
        private Label lblName;
        private Label lblBirthDate;
        private Label lblAge;
        private Label lblDateAdmitted;
        private RadPopup popup;
        private RadTabView tabData;
        private Label lblNoDataTodo;
        private Label lblNoDataDone;
        private Label lblNoDataProgress;
        private RadListView listTodo;
        private RadListView listDone;
        private RadListView listProgressNote;
        private Image imgAddNote;

        public ResidentProfile()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The label and list fields stay null until this runs.
        /// </summary>
        private void InitializeComponent()
        {
            var headerColor = Color.FromHex("#1E315A");

            NavigationPage.SetHasNavigationBar(this, true);
            iOSSpecific.Page.SetUseSafeArea(this, true);

            BusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 50,
                AnimationContentWidthRequest = 50,
                AnimationContentColor = headerColor,
                AnimationType = AnimationType.Animation7,
                IsBusy = false,
                BusyContent = new Label { Text = "Loading" },
                BusyContentTemplate = Franchisee.Invoice.PageInvoiceEdit.CreateBusyContentTemplate()
            };

            var mainGrid = new Grid();
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // Header with the resident's details
            var header = new StackLayout { BackgroundColor = headerColor };

            imgProfile = new CircleImage
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 65,
                WidthRequest = 65,
                Aspect = Aspect.AspectFill
            };
            header.Children.Add(imgProfile);

            lblName = new Label
            {
                TextColor = Color.White,
                FontSize = 18,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            header.Children.Add(lblName);

            var birthRow = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start };
            birthRow.Children.Add(new Label
            {
                Text = "Date of Birth:",
                TextColor = Color.White,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(30, 0, 0, 0)
            });
            lblBirthDate = new Label { TextColor = Color.White, FontSize = 14, Margin = new Thickness(10, 0, 0, 0) };
            birthRow.Children.Add(lblBirthDate);
            birthRow.Children.Add(new Label
            {
                Text = "Age:",
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.White,
                FontSize = 15,
                Margin = new Thickness(50, 0, 0, 0)
            });
            lblAge = new Label { TextColor = Color.White, FontSize = 14 };
            birthRow.Children.Add(lblAge);
            header.Children.Add(birthRow);

            var admittedRow = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Start };
            admittedRow.Children.Add(new Label
            {
                Text = "Date Admitted:",
                TextColor = Color.White,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(30, -5, 0, 0)
            });
            lblDateAdmitted = new Label { TextColor = Color.White, FontSize = 14, Margin = new Thickness(0, -5, 0, 0) };
            admittedRow.Children.Add(lblDateAdmitted);
            header.Children.Add(admittedRow);

            // Report downloads
            var buttonRow = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 0, 0, 10)
            };

            var btnDownloadReports = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(0, 0, 10, 0),
                VerticalOptions = LayoutOptions.Start,
                Text = "Download Reports"
            };
            btnDownloadReports.Clicked += ShowPopup;

            popup = new RadPopup
            {
                Placement = PlacementMode.Bottom,
                IsModal = false,
                OutsideBackgroundColor = Color.FromHex("#6F000000")
            };

            var popupGrid = new Grid { Padding = new Thickness(20) };
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });
            popupGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

            Label CreateDownloadLabel(string text, int row, EventHandler onTapped)
            {
                var label = new Label
                {
                    Text = text,
                    TextColor = Color.White,
                    TextDecorations = TextDecorations.Underline,
                    FontSize = 14,
                    FontAttributes = FontAttributes.Bold,
                    Margin = new Thickness(0)
                };
                Grid.SetRow(label, row);
                var tap = new TapGestureRecognizer();
                tap.Tapped += onTapped;
                label.GestureRecognizers.Add(tap);
                return label;
            }

            popupGrid.Children.Add(CreateDownloadLabel("DOWNLOAD ADL", 0, lblDownloadADL_OnTapped));
            popupGrid.Children.Add(CreateDownloadLabel("DOWNLOAD PROGRESS NOTES", 1, lblDownloadProgressNote_OnTapped));
            popupGrid.Children.Add(CreateDownloadLabel("DOWNLOAD MEDICINE", 2, DownloadEmergency_Clicked));
            popupGrid.Children.Add(CreateDownloadLabel("DOWNLOAD FACESHEET", 3, DownloadFacesheet_Clicked));
            popupGrid.Children.Add(CreateDownloadLabel("VIEW DONE ADL", 4, ViewDoneADL_Clicked));

            popup.Content = new RadBorder
            {
                CornerRadius = new Thickness(8),
                BackgroundColor = headerColor,
                Content = popupGrid
            };
            btnDownloadReports.SetValue(RadPopup.PopupProperty, popup);

            buttonRow.Children.Add(btnDownloadReports);
            header.Children.Add(buttonRow);
            mainGrid.Children.Add(header);

            // Tabs
            tabData = new RadTabView
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.White
            };
            Grid.SetRow(tabData, 1);
            tabData.PropertyChanged += TabView_PropertyChanged;

            // To Do
            var todoGrid = new Grid();
            todoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            todoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            todoGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            lblNoDataTodo = new Label { Margin = new Thickness(10), Text = "Loading...", IsVisible = false };
            todoGrid.Children.Add(lblNoDataTodo);

            var todoActions = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.End };
            Grid.SetRow(todoActions, 0);
            var imgAction = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 10, 10, 0),
                Source = new FontImageSource
                {
                    FontFamily = (string)Application.Current.Resources["FontAwesomeSolid"],
                    Glyph = FontAwesomeSolid.PlusCircle,
                    Color = Color.Green
                }
            };
            var actionTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            actionTap.Tapped += OnBtnActionClicked;
            imgAction.GestureRecognizers.Add(actionTap);
            todoActions.Children.Add(imgAction);
            todoGrid.Children.Add(todoActions);

            listTodo = new RadListView
            {
                BindingContext = new ActivityLog(),
                ItemTemplate = CreateTodoItemTemplate(),
                IsPullToRefreshEnabled = true
            };
            Grid.SetRow(listTodo, 1);
            listTodo.RefreshRequested += RefreshTodo;
            listTodo.ItemTapped += ListTodo_ItemTapped;
            todoGrid.Children.Add(listTodo);

            tabData.Items.Add(new TabViewItem { HeaderText = "To Do", Content = todoGrid });

            // Done
            var doneGrid = new Grid();
            doneGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            doneGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            lblNoDataDone = new Label { Margin = new Thickness(10), Text = "No Data", IsVisible = false };
            doneGrid.Children.Add(lblNoDataDone);

            listDone = new RadListView
            {
                BindingContext = new ActivityLog(),
                ItemTemplate = CreateActivityItemTemplate(),
                IsPullToRefreshEnabled = true
            };
            Grid.SetRow(listDone, 0);
            listDone.RefreshRequested += RefreshDone;
            listDone.ItemTapped += ListDone_ItemTapped;
            doneGrid.Children.Add(listDone);

            tabData.Items.Add(new TabViewItem { HeaderText = "Done", Content = doneGrid });

            // Progress Notes
            var progressGrid = new Grid();
            progressGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            progressGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            progressGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            imgAddNote = new Image
            {
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0, 10, 10, 0),
                Source = new FontImageSource
                {
                    FontFamily = (string)Application.Current.Resources["FontAwesomeSolid"],
                    Glyph = FontAwesomeSolid.PlusCircle,
                    Color = Color.Green
                }
            };
            var addNoteTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            addNoteTap.Tapped += imgAddNote_OnClicked;
            imgAddNote.GestureRecognizers.Add(addNoteTap);
            progressGrid.Children.Add(imgAddNote);

            lblNoDataProgress = new Label { Margin = new Thickness(10), Text = "No Data", IsVisible = false };
            Grid.SetRow(lblNoDataProgress, 1);
            progressGrid.Children.Add(lblNoDataProgress);

            listProgressNote = new RadListView
            {
                BindingContext = new ProgressNote(),
                ItemTemplate = new DataTemplate(LoadProgressNoteTemplate),
                IsPullToRefreshEnabled = true
            };
            Grid.SetRow(listProgressNote, 2);
            listProgressNote.ItemTapped += ListProgressNote_OnItemTapped;
            listProgressNote.RefreshRequested += RefreshProgressNoteData;
            progressGrid.Children.Add(listProgressNote);

            tabData.Items.Add(new TabViewItem { HeaderText = "Progress Notes", Content = progressGrid });

            mainGrid.Children.Add(tabData);

            BusyIndicator.Content = mainGrid;
            Content = BusyIndicator;
        }
    }
}
