/*
 * Tab strip that draws one equal-width column per option in the Swapper grid from markup. A hidden
 * SegmentedControl holds the actual selection and raises ValueChanged. Each column is a Frame
 * wrapping a SegmentedCell that carries the option's TabId and a centered Label. Tapping a cell
 * resets every cell to a transparent background with black text, tells the hidden control to
 * select that tab, then paints the tapped cell blue with white text. Setting SelectedValue goes
 * through the hidden control and repaints the matching cell through FillSegment.
 */
using Xamarin.Forms;
using Ixtania.XForms.Statics;
using System.Collections.Generic;
using System.Linq;

namespace Ixtania.XForms.Controls
{
    public partial class SwapPageControl : Grid
    {
        private SegmentedControl segmentedControl;
        private Color SegmentedBackground = Palette.ButtonBlue;
        private Color SelectedTextColor = Color.White;
        /// <summary>
        /// Forwards the hidden control's ValueChanged. It is a plain field, so each assignment
        /// replaces the previous handler.
        /// </summary>
        public SegmentedControl.ValueChangedEventHandler ValueChanged;

        public SwapPageControl(List<SegmentedControlOption> Options)
        {
            HeightRequest = 50;
            Padding = new Thickness(3);
            VerticalOptions = LayoutOptions.FillAndExpand;
            HorizontalOptions = LayoutOptions.FillAndExpand;
            // Swapper, used below, comes from the markup and is available only after this call.
            InitializeComponent();

            // Added as an invisible child. Only its selection state and ValueChanged are used
            // here, while Swapper shows the cells.
            segmentedControl = new SegmentedControl
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = false,
                Children = Options,
            };

            segmentedControl.ValueChanged += (s, e) =>
            {
                ValueChanged.Invoke(s, e);
            };

            Children.Add(segmentedControl);

            var column = 0;
            var cols = new ColumnDefinitionCollection();
            // One star column per option, so with three options each column gets a third of the
            // width.
            for (var i = 0; i < segmentedControl.Children.Count(); i++)
            {
                cols.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            }

            Swapper.ColumnDefinitions = cols;

            foreach (var option in segmentedControl.Children)
            {
                var item = new Frame
                {
                    Padding = new Thickness(0),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    
                    HasShadow = false
                };

                var container = new SegmentedCell
                {
                    TabId = option.TabId,
                    Padding = new Thickness(10),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var optionText = new Label
                {
                    Text = option.Text,
                    FontSize = 18,
                    VerticalTextAlignment = TextAlignment.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                container.Content = optionText;

                container.GestureRecognizers.Add(new TapGestureRecognizer
                {
                    NumberOfTapsRequired = 1,
                    Command = new Command(() =>
                    {
                        // All cells are reset first, so only the tapped cell stays highlighted
                        // afterwards.
                        RefreshTabs();
                        SelectTab(option.TabId);

                        // The lambda captures this iteration's container and label, so each tap
                        // paints its own cell.
                        container.BackgroundColor = SegmentedBackground;
                        optionText.TextColor = SelectedTextColor;

                    }
                    )
                });

                item.Content = container;
                // The column counter follows the order of the hidden control's children, so cell
                // order matches option order.
                SetColumn(item, column);

                Swapper.Children.Add(item);

                column++;
            }
        }

        public string SelectedValue
        {
            get
            {
                return segmentedControl.SelectedValue;
            }
            set
            {
                // The hidden control receives the selection first, then the cells are repainted to
                // match.
                segmentedControl.SelectedValue = value;
                FillSegment(value);
            }
        }
        public void FillSegment(string tabId)
        {
            RefreshTabs();
            // Each Swapper child is cast to a Frame holding a SegmentedCell, as the constructor
            // builds them. The first cell with a matching TabId is highlighted, and an unknown
            // tabId leaves every cell reset.
            var activeContainer = Swapper.Children.Where(x => ((SegmentedCell)((Frame)x).Content).TabId == tabId).Select(x => (SegmentedCell)((Frame)x).Content).FirstOrDefault();

            if (activeContainer != null)
            {
                activeContainer.BackgroundColor = SegmentedBackground;
                ((Label)activeContainer.Content).TextColor = SelectedTextColor;
            }
        }

        /// <summary>
        /// Puts every cell back to a transparent background with black text.
        /// </summary>
        private void RefreshTabs()
        {
            foreach (var segmentElement in Swapper.Children)
            {
                var frame = (Frame)segmentElement;

                ((SegmentedCell)frame.Content).BackgroundColor = Color.Transparent;
                ((Label)((SegmentedCell)frame.Content).Content).TextColor = Color.Black;
            }
        }

        /// <summary>
        /// Only updates the hidden control's selection and does not repaint the cells. The tap
        /// handler and FillSegment do the painting.
        /// </summary>
        public void SelectTab(string tabId)
        {
            segmentedControl.SelectTab(tabId);
        }

    }
}
