/*
 * Builds a fixed-size WPF button that shows a proficiency level's title beside a round,
 * colour-shaded indicator. CreateUserProficiencyButton styles the button from the given window's
 * resources and fills it with the grid from GetButtonContentGrid. That grid puts the label in a
 * stretching column and the ellipse in a fixed column. The ellipse's radial gradient runs from the
 * model's indicator colour to a version darkened by DarkenColor.
 */
using MilaTix.CommonControls.UI.UserProficiencySettings.Model;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace MilaTix.CommonControls.UI.UserProficiencySettings
{
    public static class UserProficiencyButtonCreator
    {
        /// <summary>
        /// These sizes set both Width and Height/MinHeight, so the button keeps one fixed size
        /// whatever its content.
        /// </summary>
        public const double width = 130.0;
        public const double height = 27.0;

        public const double indicatorEllipiseSize = 16.0;
        public const double indicatorEllipiseMargin = 10.0;

        public static Button CreateUserProficiencyButton(UserProficiencySettingsModel uPSettings, Window window)
        {
            // FindResource throws if "BaseButtonStyle" is not in the window's resources or the
            // resources it falls back to.
            Button userProficiencyButton = new Button()
            {
                Style = (Style)window.FindResource("BaseButtonStyle"),
                Content = GetButtonContentGrid(uPSettings),
                HorizontalAlignment = HorizontalAlignment.Right,

                Width = width,
                MinHeight = height,
                Height = height,

                FontSize = 11.0,

                Padding = new Thickness(0),
                Margin = new Thickness(0),

                FontWeight = FontWeight.FromOpenTypeWeight(350)
            };

            return userProficiencyButton;
        }

        public static Grid GetButtonContentGrid(UserProficiencySettingsModel currentLevel)
        {
            Grid ups_invole_root_grid = new Grid();

            // MinWidth 104 plus the 26 of the indicator column gives 130, the button width, so the
            // title column keeps all the remaining space.
            ColumnDefinition mainTitleColumn = new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star), MinWidth = 104 };
            // 16 + 10 = 26: room for the ellipse plus its right margin, so the ellipse sits 10
            // units from the grid's right edge.
            ColumnDefinition indicatorColumn = new ColumnDefinition { Width = new GridLength(indicatorEllipiseSize + indicatorEllipiseMargin), MinWidth = indicatorEllipiseSize + indicatorEllipiseMargin };

            RowDefinition mainRow = new RowDefinition { Height = GridLength.Auto };

            Label buttonText = new Label
            {
                Content = currentLevel.GetMainTitle(),
                HorizontalAlignment = HorizontalAlignment.Center,
                VerticalAlignment = VerticalAlignment.Center,
            };

            Ellipse indicatorEllipise = new Ellipse
            {
                Width = indicatorEllipiseSize,
                Height = indicatorEllipiseSize,

                VerticalAlignment = VerticalAlignment.Center,
                HorizontalAlignment = HorizontalAlignment.Right,

                Margin = new Thickness(0, 0, indicatorEllipiseMargin, 0),

                Fill = new RadialGradientBrush
                {
                    GradientOrigin = new Point(0.15, 0.85),

                    GradientStops =
                    {
                        new GradientStop { Offset = 0.75, Color = currentLevel.GetIndicatorColor() },
                        new GradientStop { Offset = 1.0, Color = DarkenColor(currentLevel.GetIndicatorColor(), 25) }
                    }
                },
            };

            ups_invole_root_grid.ColumnDefinitions.Add(mainTitleColumn);
            ups_invole_root_grid.ColumnDefinitions.Add(indicatorColumn);

            ups_invole_root_grid.RowDefinitions.Add(mainRow);

            ups_invole_root_grid.Children.Add(buttonText);
            Grid.SetColumn(buttonText, 0);
            Grid.SetRow(buttonText, 0);

            ups_invole_root_grid.Children.Add(indicatorEllipise);
            Grid.SetColumn(indicatorEllipise, 1);
            Grid.SetRow(indicatorEllipise, 0);

            return ups_invole_root_grid;
        }

        /// <summary>
        /// Clamps percent to 0..100, then scales R, G and B by (100 - percent) / 100 and keeps
        /// alpha. For example, 25 gives a factor of 0.75, so R = 255 becomes 191.25 and is
        /// truncated to 191. Because the factor is at most 1, no channel can overflow a byte.
        /// </summary>
        private static Color DarkenColor(Color color, int percent)
        {
            if (percent < 0) percent = 0;
            if (percent > 100) percent = 100;

            double factor = (100 - percent) / 100.0;

            return Color.FromArgb(
                color.A,
                (byte)(color.R * factor),
                (byte)(color.G * factor),
                (byte)(color.B * factor));
        }
    }
}
