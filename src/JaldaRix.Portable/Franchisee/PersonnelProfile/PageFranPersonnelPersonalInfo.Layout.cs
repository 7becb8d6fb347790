/*
 * Builds the general-information page in code: a dark header of name, birth date, age and
 * position, a scrollable form of entries, pickers, date pickers and a switch, and an UPDATE button
 * in the grid's auto-height second row.
 */
using System;
using Telerik.XamarinForms.Input;
using Telerik.XamarinForms.Primitives;
using Xamarin.Forms;

namespace JaldaRix.Portable.Franchisee.PersonnelProfile
{
    public partial class PageFranPersonnelPersonalInfo : ContentPage
    {
        private Label lblName;
        private Label lblBirthDate;
        private Label lblAge;
        private Label lblPosition;
        /// <summary>
        /// Its Source is bound to PublicImagePath, so it follows the page's BindingContext.
        /// </summary>
        private Image ImgAttached;
        private Button btnUpdatePic;
        private RadListPicker DdlPosition;
        private RadListPicker DdlState;
        private RadEntry TxtFirstName;
        private RadEntry TxtMiddleName;
        private RadEntry TxtLastName;
        private RadEntry TxtEmail;
        private RadEntry TxtCellPhoneNo;
        private RadEntry TxtStreetAddress;
        private RadEntry TxtCity;
        private RadEntry TxtZip;
        private RadEntry TxtSSS;
        private RadEntry TxtTaxId;
        private RadEntry TxtDriverNo;
        private RadEntry TxtAnyIdNo;
        private RadDateTimePicker dtpDateOfBirth;
        private RadDateTimePicker dtpPhysicalDate;
        private RadDateTimePicker dtpTBTestDate;
        private Switch SwitchCriminal;
        private RadButton BtnUpdate;
        private RadBusyIndicator BusyIndicator;

        /// <summary>
        /// Toggled is hooked before IsToggled is set true, so SwitchCriminal_OnToggled runs once
        /// here. BusyIndicator shares the outer grid's only cell and, added last, covers the form.
        /// </summary>
        private void InitializeComponent()
        {
            this.Title = "General Information";

            var stackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                BackgroundColor = new Color(30 / 255f, 49 / 255f, 90 / 255f, 1)
            };

            var stackLayoutLabel = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Margin = new Thickness(10, 0, 0, 10)
            };

            var printChildLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 0
            };

            var label = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };
            lblName = label;

            var stackLayoutBirthDate = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            var birthDateLabel = new Label
            {
                FontSize = 15,
                TextColor = Color.White,
                Text = "Date of Birth:",
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 0, 8, 0)
            };
            var birthDateValue = new Label
            {
                FontSize = 15,
                TextColor = Color.White
            };
            lblBirthDate = birthDateValue;
            var ageLabel = new Label
            {
                FontSize = 15,
                TextColor = Color.White,
                Text = "Age:",
                FontAttributes = FontAttributes.Bold
            };
            var ageValue = new Label
            {
                FontSize = 15,
                TextColor = Color.White
            };
            lblAge = ageValue;

            var stackLayoutPosition = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal
            };
            var positionLabel = new Label
            {
                FontSize = 15,
                TextColor = Color.White,
                Text = "Position:",
                FontAttributes = FontAttributes.Bold,
                Padding = new Thickness(0, 0, 8, 0)
            };

            var positionValue = new Label
            {
                FontSize = 15,
                TextColor = Color.White
            };
            lblPosition = positionValue;

            stackLayoutBirthDate.Children.Add(birthDateLabel);
            stackLayoutBirthDate.Children.Add(birthDateValue);
            stackLayoutBirthDate.Children.Add(ageLabel);
            stackLayoutBirthDate.Children.Add(ageValue);

            stackLayoutPosition.Children.Add(positionLabel);
            stackLayoutPosition.Children.Add(positionValue);

            printChildLayout.Children.Add(label);
            printChildLayout.Children.Add(stackLayoutBirthDate);
            printChildLayout.Children.Add(stackLayoutPosition);

            stackLayoutLabel.Children.Add(printChildLayout);

            stackLayout.Children.Add(stackLayoutLabel);

            var stackLayoutMain = new StackLayout();

            stackLayoutMain.Children.Add(stackLayout);

            var userLayout = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)},
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Auto)}
                }
            };

            var image = new Image
            {
                HeightRequest = 150,
                WidthRequest = 150,
                Aspect = Aspect.AspectFit
            };
            image.SetBinding(Image.SourceProperty, new Binding("PublicImagePath"));
            ImgAttached = image;

            var imageFrame = new Frame
            {
                CornerRadius = 90,
                HeightRequest = 180,
                WidthRequest = 180,
                HorizontalOptions = LayoutOptions.Center,
                Padding = new Thickness(0),
                IsClippedToBounds = true,
                Content = image
            };

            var btnUpload = new Button
            {
                WidthRequest = 60,
                HeightRequest = 40,
                Text = "Update Photo",
                FontSize = 18,
                TextColor = Color.White,
                BackgroundColor = new Color(0, 84 / 255f, 165 / 255f, 1),
                Margin = new Thickness(60, 0, 60, 10),
                BorderRadius = Device.RuntimePlatform == Device.iOS ? 10 : Device.RuntimePlatform == Device.Android ? 50 : 0
            };
            btnUpload.Clicked += OnBtnUploadClicked;
            btnUpdatePic = btnUpload;

            var userPosLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Position:"
            };

            var ddlPositionLayout = new RadBorder
            {
                BorderColor = new Color(30 / 255f, 49 / 255f, 90 / 255f, 1),
                CornerRadius = new Thickness(20),
                BorderThickness = new Thickness(1),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            DdlPosition = new RadListPicker
            {
                Placeholder = "select position",
                DisplayLabelStyle = Application.Current.Resources["displayLabelStyle"] as Style,
                DisplayMemberPath = "PositionName",
                ItemTemplate = new DataTemplate(() =>
                {
                    var displayText = new Label
                    {
                        LineBreakMode = LineBreakMode.WordWrap,
                        Padding = new Thickness(15, 5, 15, 5)
                    };

                    displayText.SetBinding(Label.TextProperty, new Binding("PositionName"));

                    return displayText;
                }),
                SelectorSettings = new PickerPopupSelectorSettings
                {
                    PopupOutsideBackgroundColor = new Color(-1, -1, -1, -1),
                    HeaderLabelText = "Select Position"
                }
            };

            ddlPositionLayout.Content = DdlPosition;

            var nameLayout = new StackLayout
            {
                Margin = new Thickness(10, 10, 10, 10)
            };

            var firstNameLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "First Name:",
            };
            var firstName = new RadEntry
            {
                WidthRequest = 300
            };
            TxtFirstName = firstName;
            var middleNameLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Middle Name:",
            };

            var middleName = new RadEntry
            {
                WidthRequest = 300
            };
            TxtMiddleName = middleName;
            var lastNameLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Last Name:"
            };

            var lastName = new RadEntry
            {
                WidthRequest = 300
            };
            TxtLastName = lastName;
            var emailNameLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Email:"
            };

            var emailName = new RadEntry
            {
                WidthRequest = 300
            };
            TxtEmail = emailName;
            var dobLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Date of Birth:"
            };

            var dobBorder = new RadBorder
            {
                BorderColor = new Color(30 / 255f, 49 / 255f, 90 / 255f, 1),
                CornerRadius = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var dateOfBirthPicker = new RadDateTimePicker
            {
                MinimumDate = new DateTime(1920, 1, 30),
                DisplayLabelStyle = Application.Current.Resources["displayLabelStyle"] as Style,
                Placeholder = "(select date)",
                SpinnerFormat = "d",
            };
            dtpDateOfBirth = dateOfBirthPicker;

            dobBorder.Content = dateOfBirthPicker;

            var cpNoLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Cellphone No:"
            };

            var cpNo = new RadEntry
            {
                WidthRequest = 300
            };
            TxtCellPhoneNo = cpNo;

            var streetAddressLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Street Address:",
            };
            var streetAddress = new RadEntry
            {
                WidthRequest = 300
            };
            TxtStreetAddress = streetAddress;

            var cityLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "City:"
            };

            var city = new RadEntry
            {
                WidthRequest = 300
            };
            TxtCity = city;

            var stateLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "State:"
            };

            var ddlStateLayout = new RadBorder
            {
                BorderColor = new Color(30 / 255f, 49 / 255f, 90 / 255f, 1),
                CornerRadius = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            DdlState = new RadListPicker
            {
                Placeholder = "select state",
                DisplayLabelStyle = Application.Current.Resources["displayLabelStyle"] as Style,
                DisplayMemberPath = "LongName",
                ItemTemplate = new DataTemplate(() =>
                {
                    var displayText = new Label
                    {
                        LineBreakMode = LineBreakMode.WordWrap,
                        Padding = new Thickness(15, 5, 15, 5)
                    };

                    displayText.SetBinding(Label.TextProperty, new Binding("LongName"));

                    return displayText;
                }),
                SelectorSettings = new PickerPopupSelectorSettings
                {
                    PopupOutsideBackgroundColor = new Color(-1, -1, -1, -1),
                    HeaderLabelText = "Select State"
                }
            };

            ddlStateLayout.Content = DdlState;

            var zipCodeLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Zip Code:"
            };

            var zipCode = new RadEntry
            {
                WidthRequest = 300
            };
            TxtZip = zipCode;

            var switchLabel = new Label
            {
                FontSize = 14,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                FontAttributes = FontAttributes.Bold,
                Text = "Subject to Criminal Background Check?"
            };

            var switchCriminal = new Switch
            {
                OnColor = Color.Green,
                ThumbColor = Color.Green
            };
            SwitchCriminal = switchCriminal;
            var switchLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 20, 0, 10),
                Children = { switchLabel, switchCriminal }
            };

            var ssnLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Social Security No:"
            };

            var ssn = new RadEntry
            {
                WidthRequest = 300
            };
            TxtSSS = ssn;

            var tinLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Tax Id:"
            };
            var tax = new RadEntry
            {
                WidthRequest = 300
            };
            TxtTaxId = tax;

            var driverIdLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Driver's License No:"
            };

            var driverId = new RadEntry
            {
                WidthRequest = 300
            };
            TxtDriverNo = driverId;

            var anyUsIdLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Any US ID No:"
            };

            var anyId = new RadEntry
            {
                WidthRequest = 300
            };
            TxtAnyIdNo = anyId;

            var physicalDateLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "Physical Examination Date:"
            };

            var dateTimeBorder = new RadBorder
            {
                BorderColor = new Color(30 / 255f, 49 / 255f, 90 / 255f, 1),
                CornerRadius = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var physicalDate = new RadDateTimePicker
            {
                MinimumDate = new DateTime(1920, 1, 30),
                DisplayLabelStyle = Application.Current.Resources["displayLabelStyle"] as Style,
                Placeholder = "(select date)",
                SpinnerFormat = "d",
            };
            dtpPhysicalDate = physicalDate;

            dateTimeBorder.Content = physicalDate;

            var tbDateLabel = new Label
            {
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = "TB Test Date:"
            };

            var dateTimeBorder2 = new RadBorder
            {
                BorderColor = new Color(30 / 255f, 49 / 255f, 90 / 255f, 1),
                CornerRadius = new Thickness(10),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var tbDate = new RadDateTimePicker
            {
                MinimumDate = new DateTime(1920, 1, 30),
                DisplayLabelStyle = Application.Current.Resources["displayLabelStyle"] as Style,
                Placeholder = "(select date)",
                SpinnerFormat = "d",
            };
            dtpTBTestDate = tbDate;

            dateTimeBorder2.Content = tbDate;

            nameLayout.Children.Add(imageFrame);
            nameLayout.Children.Add(btnUpload);

            nameLayout.Children.Add(userPosLabel);
            nameLayout.Children.Add(ddlPositionLayout);

            nameLayout.Children.Add(firstNameLabel);
            nameLayout.Children.Add(firstName);
            nameLayout.Children.Add(middleNameLabel);
            nameLayout.Children.Add(middleName);
            nameLayout.Children.Add(lastNameLabel);
            nameLayout.Children.Add(lastName);
            nameLayout.Children.Add(emailNameLabel);
            nameLayout.Children.Add(emailName);
            nameLayout.Children.Add(dobLabel);
            nameLayout.Children.Add(dobBorder);
            nameLayout.Children.Add(cpNoLabel);
            nameLayout.Children.Add(cpNo);
            nameLayout.Children.Add(streetAddressLabel);
            nameLayout.Children.Add(streetAddress);
            nameLayout.Children.Add(cityLabel);
            nameLayout.Children.Add(city);
            nameLayout.Children.Add(stateLabel);
            nameLayout.Children.Add(ddlStateLayout);

            nameLayout.Children.Add(zipCodeLabel);
            nameLayout.Children.Add(zipCode);
            nameLayout.Children.Add(switchLayout);

            nameLayout.Children.Add(ssnLabel);
            nameLayout.Children.Add(ssn);
            nameLayout.Children.Add(tinLabel);
            nameLayout.Children.Add(tax);
            nameLayout.Children.Add(driverIdLabel);
            nameLayout.Children.Add(driverId);
            nameLayout.Children.Add(anyUsIdLabel);
            nameLayout.Children.Add(anyId);
            nameLayout.Children.Add(physicalDateLabel);
            nameLayout.Children.Add(dateTimeBorder);
            nameLayout.Children.Add(tbDateLabel);
            nameLayout.Children.Add(dateTimeBorder2);

            var scrollView = new ScrollView
            {
                Content = nameLayout
            };

            userLayout.Children.Add(scrollView);

            var btnUpdate = new RadButton
            {
                WidthRequest = 60,
                HeightRequest = 60,
                Text = "UPDATE",
                FontSize = 18,
                TextColor = Color.White,
                BackgroundColor = Color.Green
            };
            Grid.SetRow(btnUpdate, 1);
            btnUpdate.Clicked += BtnUpdate_OnClicked;
            BtnUpdate = btnUpdate;

            userLayout.Children.Add(btnUpdate);

            stackLayoutMain.Children.Add(userLayout);

            BusyIndicator = new RadBusyIndicator
            {
                AnimationContentHeightRequest = 30,
                AnimationContentWidthRequest = 30,
                HeightRequest = 30,
                IsBusy = false,
                IsVisible = false,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = new Color(96 / 255f, 96 / 255f, 96 / 255f, 127 / 255f),
            };

            switchCriminal.Toggled += SwitchCriminal_OnToggled;
            switchCriminal.IsToggled = true;

            var mainGridPanel = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition {Height = new GridLength(1, GridUnitType.Star)}
                },
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            mainGridPanel.Children.Add(stackLayoutMain);
            mainGridPanel.Children.Add(BusyIndicator);

            Content = mainGridPanel;
        }
    }
}
