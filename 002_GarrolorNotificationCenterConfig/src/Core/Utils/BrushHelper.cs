/*
 * Maps a tag string to a brush colour by comparing it, upper-cased, against a fixed set of sixteen
 * tags. The tags are arranged in pairs, and each pair shares one colour. Anything unmatched,
 * including null or empty input, yields black.
 */
using System.Windows.Media;

namespace Garrolor.NotificationCenter.Config.Core.Utils
{
    public static class BrushHelper
    {
        public static SolidColorBrush TagNameToColorBrush(string tagName)
        {
            SolidColorBrush result = Brushes.Black;
            if (string.IsNullOrEmpty(tagName))
            {
                return result;
            }

            // Upper-casing makes the comparison case-insensitive against the upper-case literals,
            // so a lower-case form of any listed tag returns the same brush.
            string tagToUpper = tagName.ToUpper();
            if (tagToUpper.Equals("EF46C64F-E229-4872-9D25-A7E63780AECA"))
                return Brushes.Red;
            if (tagToUpper.Equals("CC51FA86-240A-48EF-82B1-1A60551591E3"))
                return Brushes.Red;
            if (tagToUpper.Equals("31EBD0F0-1B46-4DD0-9593-EDA9F37FDB3A"))
                return Brushes.Yellow;
            if (tagToUpper.Equals("DD41FA86-240A-48EF-82B1-1A60551591E3"))
                return Brushes.Yellow;
            if (tagToUpper.Equals("510911BB-7122-452E-8698-04C016764633"))
                return Brushes.Green;
            if (tagToUpper.Equals("E63B8A6B-76B2-4658-A0D3-F2FDB627CC1E"))
                return Brushes.Green;
            if (tagToUpper.Equals("F774AD01-D86A-458F-8547-3CC09FBF2829"))
                return Brushes.Blue;
            if (tagToUpper.Equals("F73B8A6B-76B2-4658-A0D3-F2FDB627CC1E"))
                return Brushes.Blue;
            if (tagToUpper.Equals("ABC4AD01-D86A-458F-8547-3CC09FBF2829"))
                return Brushes.LightGray;
            if (tagToUpper.Equals("DEF4AD01-D86A-458F-8547-3CC09FBF2829"))
                return Brushes.LightGray;
            if (tagToUpper.Equals("D709CFD6-E0AC-43B3-AF03-93D03E2F70CF"))
                return Brushes.Cyan;
            if (tagToUpper.Equals("6F885A1D-0FCC-4164-83DE-FEE8EFA24A01"))
                return Brushes.Cyan;
            // These two tags get a new brush built from RGB 255,191,0 on every call, unlike the
            // shared predefined brushes returned for the other tags.
            if (tagToUpper.Equals("2821B0E4-B8C7-4B12-8715-D037977574E7"))
                return new SolidColorBrush(Color.FromRgb(255, 191, 0));
            if (tagToUpper.Equals("FF40B4E7-1A68-47A4-BB4A-460DE012E319"))
                return new SolidColorBrush(Color.FromRgb(255, 191, 0));
            if (tagToUpper.Equals("D4908F67-9C95-46B2-970F-722E78A79B89"))
                return Brushes.Purple;
            if (tagToUpper.Equals("293468DF-C61B-4FCC-A9D0-0B817F3BEEF2"))
                return Brushes.Purple;

            // Reached for any tag not listed, giving the same black brush as the empty-input case.
            return result;
        }
    }
}
