/*
 * Layout that stacks its children vertically inside a horizontally centered band. The band's width
 * comes from one of four proportion properties, picked by device idiom (phone versus everything
 * else) and by the orientation reported by IPlatformService. For a proportion p greater than 0,
 * the band takes p/(p+2) of the width and each side margin takes 1/(p+2). For example, p=2 gives a
 * 0.5 band with 0.25 margins, and p=6 gives 0.75 with 0.125. A zero or unset proportion means full
 * width with no margin.
 */
using System;
using Ixtania.XForms.Data.Interfaces.Platform;
using Xamarin.Forms;

namespace Ixtania.XForms.Views.Layout
{
    public class OrientationAwareLayout : Xamarin.Forms.Layout<View>
    {
        /// <summary>
        /// Resolved once in the static constructor, so an IPlatformService implementation must be
        /// registered with DependencyService before this type is first used.
        /// </summary>
        private static IPlatformService sPlatformService;
        public static readonly BindableProperty PhonePortraitProportionProperty;
        public static readonly BindableProperty PhoneLandscapeProportionProperty;

        public static readonly BindableProperty TabletPortraitProportionProperty;
        public static readonly BindableProperty TabletLandscapeProportionProperty;

        static OrientationAwareLayout()
        {
            // Each proportion change invalidates the measure, so the parent measures and arranges
            // the layout again with the new band.
            PhonePortraitProportionProperty = BindableProperty.Create("PhonePortraitProportion", typeof(double), typeof(OrientationAwareLayout), default(double),  BindingMode.OneWay, null, LayoutPropertyChangedHandler);
            PhoneLandscapeProportionProperty = BindableProperty.Create("PhoneLandscapeProportion", typeof(double), typeof(OrientationAwareLayout), default(double),  BindingMode.OneWay, null, LayoutPropertyChangedHandler);
            TabletPortraitProportionProperty = BindableProperty.Create("TabletPortraitProportion", typeof(double), typeof(OrientationAwareLayout), default(double),  BindingMode.OneWay, null, LayoutPropertyChangedHandler);
            TabletLandscapeProportionProperty = BindableProperty.Create("TabletLandscapeProportion", typeof(double), typeof(OrientationAwareLayout), default(double),  BindingMode.OneWay, null, LayoutPropertyChangedHandler);
            sPlatformService = DependencyService.Get<IPlatformService>();
        }

        public double PhonePortraitProportion
        {
            get { return (double)GetValue(PhonePortraitProportionProperty); }
            set { SetValue(PhonePortraitProportionProperty, value); }
        }

        public double PhoneLandscapeProportion
        {
            get { return (double)GetValue(PhoneLandscapeProportionProperty); }
            set { SetValue(PhoneLandscapeProportionProperty, value); }
        }

        public double TabletPortraitProportion
        {
            get { return (double)GetValue(TabletPortraitProportionProperty); }
            set { SetValue(TabletPortraitProportionProperty, value); }
        }

        public double TabletLandscapeProportion
        {
            get { return (double)GetValue(TabletLandscapeProportionProperty); }
            set { SetValue(TabletLandscapeProportionProperty, value); }
        }

        private static void LayoutPropertyChangedHandler(BindableObject bindable, object oldValue, object newValue)
        {
            ((OrientationAwareLayout)bindable).InvalidateMeasure();
        }

        /// <summary>
        /// Children are placed top to bottom at their measured height for the band width. The
        /// running y is not clamped to the given height, so tall content extends past the bounds.
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            double cy = y;
            // The offset is applied before width is narrowed, so the margin is a fraction of the
            // full width.
            x += width * GetPaddingProportion();
            width *= GetContentProportion();
            foreach (View child in Children)
            {
                SizeRequest request = child.GetSizeRequest(width, double.PositiveInfinity);
                LayoutChildIntoBoundingRegion(child, new Rectangle(x, cy, width, request.Request.Height));
                cy += request.Request.Height;
            }
        }

        /// <summary>
        /// Measurement uses the same content fraction, but only when the width is finite. With an
        /// infinite width the children are measured unconstrained.
        /// </summary>
        protected override SizeRequest OnSizeRequest(double widthConstraint, double heightConstraint)
        {
            if (!double.IsInfinity(widthConstraint))
            {
                widthConstraint *= GetContentProportion();
            }

            double minWidth = 0, requestWidth = 0, requestHeight = 0, minHeight = 0;
            foreach (View child in Children)
            {
                SizeRequest request = child.GetSizeRequest(widthConstraint, double.PositiveInfinity);
                minWidth = Math.Max(minWidth, request.Minimum.Width);
                requestWidth = Math.Max(requestWidth, request.Request.Width);
                requestHeight += request.Request.Height;
                minHeight += request.Minimum.Height;
            }

            // The width reported is the widest child inside the narrowed band and does not add
            // back the side margins. Heights are summed because the children stack.
            return new SizeRequest(new Size(requestWidth, requestHeight), new Size(minWidth, minHeight));
        }

        private double GetContentProportion()
        {
            bool landscape = sPlatformService.GetOrientation() == DeviceOrientation.Landscape;
            bool phone;

            // Only Phone selects the phone proportions. Tablet, Desktop, TV and any other idiom
            // use the tablet pair.
            switch (Xamarin.Forms.Device.Idiom)
            {
                case TargetIdiom.Phone:
                    phone = true;
                    break;
                case TargetIdiom.Tablet:
                case TargetIdiom.Desktop:
                case TargetIdiom.TV:
                    phone = false;
                    break;
                default:
                    phone = false;
                    break;
            }
            double proportion = 0;
            if (phone)
            {
                if (landscape)
                    proportion = PhoneLandscapeProportion;
                else 
                    proportion = PhonePortraitProportion;
            }
            else
            {
                if (landscape)
                    proportion = TabletLandscapeProportion;
                else
                    proportion = TabletPortraitProportion;
            }

            // Written as !(p > 0) so negative values and NaN also fall back to full width.
            if (!(proportion > 0))
            {
                return 1;
            }
            return proportion / (proportion + 2);
        }

        /// <summary>
        /// This repeats the selection made in GetContentProportion, and the two must stay in step
        /// so that content plus two margins equals 1 (p/(p+2) + 2/(p+2)).
        /// </summary>
        private double GetPaddingProportion()
        {
            bool landscape = sPlatformService.GetOrientation() == DeviceOrientation.Landscape;
            bool phone;

            switch (Xamarin.Forms.Device.Idiom)
            {
                case TargetIdiom.Phone:
                    phone = true;
                    break;
                case TargetIdiom.Tablet:
                case TargetIdiom.Desktop:
                case TargetIdiom.TV:
                    phone = false;
                    break;
                default:
                    phone = false;
                    break;
            }
            double proportion = 0;
            if (phone)
            {
                if (landscape)
                    proportion = PhoneLandscapeProportion;
                else
                    proportion = PhonePortraitProportion;
            }
            else
            {
                if (landscape)
                    proportion = TabletLandscapeProportion;
                else
                    proportion = TabletPortraitProportion;
            }

            if (!(proportion > 0))
            {
                return 0;
            }
            return 1 / (proportion + 2);
        }
    }
}
