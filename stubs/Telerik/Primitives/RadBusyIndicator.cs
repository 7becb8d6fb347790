// Stand-in for Telerik UI for Xamarin (not the real product): plain, no drawing; see README.md.
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
    // Shows its Content; its BusyContentTemplate is applied at once and kept as a logical child,
    // so the template's {TemplateBinding BusyContent} / {TemplateBinding AnimationContent} read this control.
    public class RadBusyIndicator : ContentView
    {
        /// <summary>
        /// Setting IsBusy changes nothing that is shown in this stub, unlike Telerik's
        /// RadBusyIndicator, which shows its busy animation over the content while IsBusy is true.
        /// </summary>
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(RadBusyIndicator), false);
        public static readonly BindableProperty AnimationTypeProperty = BindableProperty.Create(nameof(AnimationType), typeof(AnimationType), typeof(RadBusyIndicator), AnimationType.Animation6);
        public static readonly BindableProperty AnimationContentProperty = BindableProperty.Create(nameof(AnimationContent), typeof(object), typeof(RadBusyIndicator));
        public static readonly BindableProperty BusyContentProperty = BindableProperty.Create(nameof(BusyContent), typeof(object), typeof(RadBusyIndicator));
        public static readonly BindableProperty BusyContentTemplateProperty = BindableProperty.Create(nameof(BusyContentTemplate), typeof(ControlTemplate), typeof(RadBusyIndicator),
            propertyChanged: (b, o, n) => ((RadBusyIndicator)b).ApplyBusyContentTemplate());

        View _templateContent;

        public bool IsBusy
        {
            get => (bool)GetValue(IsBusyProperty);
            set => SetValue(IsBusyProperty, value);
        }

        public AnimationType AnimationType
        {
            get => (AnimationType)GetValue(AnimationTypeProperty);
            set => SetValue(AnimationTypeProperty, value);
        }

        public object AnimationContent
        {
            get => GetValue(AnimationContentProperty);
            set => SetValue(AnimationContentProperty, value);
        }

        public Color AnimationContentColor { get; set; }
        public double AnimationContentHeightRequest { get; set; }
        public double AnimationContentWidthRequest { get; set; }

        public object BusyContent
        {
            get => GetValue(BusyContentProperty);
            set => SetValue(BusyContentProperty, value);
        }

        public ControlTemplate BusyContentTemplate
        {
            get => (ControlTemplate)GetValue(BusyContentTemplateProperty);
            set => SetValue(BusyContentTemplateProperty, value);
        }

        void ApplyBusyContentTemplate()
        {
            RemoveLogicalChild(_templateContent);
            _templateContent = BusyContentTemplate?.CreateContentFor(this);
            AddLogicalChild(_templateContent);
        }
    }
}
