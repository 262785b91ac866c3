/*
 * Converts between System.Drawing colors and six-digit RRGGBB hex text, e.g. "FF8000" and (255,
 * 128, 0).
 */
using System;
using System.Linq;
using System.Text;
using System.Drawing;

namespace DalsaVo
{
    public class ColorConverter
    {
      public static   Color  stringToColor( string value)
        {
            // Null, blank or any length other than six gives white. Six characters that are not
            // hex make Convert throw a FormatException.
            if(string.IsNullOrWhiteSpace(value)||value.Length!=6)
                return Color.White;
            int R = Convert.ToInt32("0x" + value.Substring(0, 2), 16);
            int G = Convert.ToInt32("0x" + value.Substring(2, 2), 16);
            int B = Convert.ToInt32("0x" + value.Substring(4, 2), 16);
            return Color.FromArgb(R, G, B);
        }

      public static string colorToString(Color color )
      {
         StringBuilder sb = new StringBuilder();
          // Alpha is dropped and the digits are upper case, so a round trip through stringToColor
          // always comes back opaque.
          sb.Append(color.R.ToString("X").PadLeft(2, '0'));
          sb.Append(color.G.ToString("X").PadLeft(2, '0'));
          sb.Append(color.B.ToString("X").PadLeft(2, '0'));
          return  sb.ToString();
      }
    }
}
