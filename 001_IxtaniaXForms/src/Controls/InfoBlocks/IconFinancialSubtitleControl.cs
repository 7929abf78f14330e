/*
 * Builds a vertical card with three rows: a small colored square beside the info's name, then the
 * bold text with an icon on its right, then the subtitle. The constructor stores Info first and
 * then lays out nested grids. GetColorForFinancial reads Info's dato_grafico while the square is
 * built, picking the color from tipo and posicion.
 */
using System;
using Xamarin.Forms;
using Ixtania.XForms.Controls;
using Ixtania.XForms.ViewModels.InfoBlocks;


namespace Ixtania.XForms.Controls.InfoBlocks
{
	public class IconFinancialSubtitleControl : StackLayout
	{
		public IconFinancialSubtitleInfo Info { get; private set; }

		private int TitleSize = 15;
		private int TextSize = 16;
		private int SubTitleSize = 14;

		public IconFinancialSubtitleControl(IconFinancialSubtitleInfo info)
		{
			// Must come before the layout code, because GetColorForFinancial (called for the
			// square's background) reads Info and would throw on a null Info.
			this.Info = info;

			// The lone action fills Device.OnPlatform's first parameter, which is the iOS action,
			// so only iOS gets these smaller sizes.
			Device.OnPlatform(() => {	
				TitleSize = 9;
				TextSize = 10;
				SubTitleSize = 8;
			});

			this.Padding = new Thickness (0, 5, 0, 10);
			this.Spacing = 0;
			this.Orientation = StackOrientation.Vertical;
			this.HorizontalOptions = LayoutOptions.StartAndExpand;
			this.VerticalOptions = LayoutOptions.FillAndExpand;

			// Column 0 is a fixed 16 units, just wider than the 15x15 square; column 1 takes the
			// remaining width for the name.
			var descriptionTable = new Grid {
				RowDefinitions = {
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Star) }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = 16 },
					new ColumnDefinition() { Width = new GridLength (1, GridUnitType.Star) }
				},
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0)
			};

			var colorContainer = new CustomFrame {
				IsClippedToBounds = false,
				HasShadow= true,
				BackgroundColor = GetColorForFinancial(),
				VerticalOptions = LayoutOptions.CenterAndExpand,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				Padding = new Thickness(0),
				HeightRequest = 15,
				WidthRequest = 15
			};

			descriptionTable.Children.Add (colorContainer, 0, 0);


			var descriptionLabel = new Label {
				Text = info.Name,
				FontSize = 13,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalTextAlignment = TextAlignment.Center,
				TextColor = Color.Black
			};

			var descriptionInnerTable = new Grid {
				VerticalOptions = LayoutOptions.CenterAndExpand,
				RowDefinitions = {
					new RowDefinition{ Height = GridLength.Auto }
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) }
				},
				Padding = new Thickness(0),
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			descriptionInnerTable.Children.Add (descriptionLabel, 0, 0);
			descriptionTable.Children.Add (descriptionInnerTable, 1, 0);

			var textLabel = new Label {
				Text = info.Text,
				FontSize = 14,
				FontAttributes = FontAttributes.Bold,
				VerticalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			var moreInfoImage = new Image {
				Source = IconImageRecognizer.GetImageResource (info.Icon),
				HeightRequest = 16,
				WidthRequest = 16,
				HorizontalOptions = LayoutOptions.End
			};

			var subtitleStack = new StackLayout{
				Spacing = 0,
				Padding = new Thickness(0,0,5,0),
				VerticalOptions = LayoutOptions.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			var subtitleLabel = new Label {
				FontSize = 13,
				Text = info.Subtitle,
				HorizontalTextAlignment = TextAlignment.Start,
				HorizontalOptions = LayoutOptions.FillAndExpand
			};

			subtitleStack.Children.Add (subtitleLabel);

			// Columns are text (star), a 10-unit gap, the icon (auto width) and a trailing 10-unit
			// gap, so the icon sits 10 units from the right edge.
			var table = new Grid {
				RowDefinitions = {
					new RowDefinition{ Height = new GridLength (1, GridUnitType.Star) },
					new RowDefinition{ Height = GridLength.Auto },
					new RowDefinition{ Height = GridLength.Auto },
				},
				ColumnDefinitions = {
					new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) },
					new ColumnDefinition { Width = 10 },
					new ColumnDefinition { Width = GridLength.Auto },
					new ColumnDefinition { Width = 10 },

				},
				VerticalOptions = LayoutOptions.FillAndExpand,
				Padding = new Thickness(0, 0, 0, 0),
				ColumnSpacing = 0,
				RowSpacing = 2
			};

			// Grid.Children.Add(view, left, right, top, bottom) treats right and bottom as
			// exclusive, so (0, 2, 0, 1) spans columns 0 and 1 of row 0.
			table.Children.Add (descriptionTable, 0, 2, 0, 1);

			table.Children.Add (textLabel, 0, 1, 1, 2);
			table.Children.Add (moreInfoImage, 2, 3, 1, 2);
			// Spans columns 0 through 2 of row 2, leaving the final gap column empty as right
			// margin.
			table.Children.Add (subtitleStack, 0, 3, 2, 3);

			this.Children.Add (table);
		}

		public Color GetColorForFinancial()
		{
			// Cases match the exact, case-sensitive strings; any other tipo, including null, falls
			// to the default red.
			string tipo = Info.dato_grafico.tipo;
			switch (tipo) {
			case ACTIVO:
				// For ACTIVO only positions 0 and 1 have shades, so posicion 2 gives red here,
				// while for PASIVO it gives #43c5f6.
				switch (Convert.ToInt32 (Info.dato_grafico.posicion)) {
				case 0:
					return Color.FromHex ("#20457c");
				case 1:
					return  Color.FromHex ("#43c5f6");
				default:
					return Color.Red;
				}

			case PASIVO:
				switch (Convert.ToInt32 (Info.dato_grafico.posicion)) {
				case 0:
					return Color.FromHex ("#20457c");
				case 1:
					return  Color.FromHex ("#2d99c1");
				case 2:
					return Color.FromHex ("#43c5f6");
				default:
					return Color.Red;
				}
			case FONDO_MANIOBRA:
				return Color.FromHex ("#d0b4ed");

			default:
				return Color.Red;
			}
		}

		private const string ACTIVO = "ACTIVO";
		private const string PASIVO = "PASIVO";
		/// <summary>
		/// FONDO_MANIOBRA compares against the shorter literal "FONDO_MAN", so tipo must hold
		/// exactly that value.
		/// </summary>
		private const string FONDO_MANIOBRA = "FONDO_MAN";
	}
}
