using System.Drawing;

namespace Dime
{
    /// <summary>
    /// One line of the debug log window: the NLog level name and the message, drawn in the
    /// level's colour.
    /// </summary>
    public class CombineData
    {
        private readonly string level;
        private readonly string msg;

        public Brush levelcolor;

        public CombineData(string level, string msg)
        {
            // A null level becomes "", so the switch and GetAll never see null. An empty level is
            // drawn black.
            this.level = level ?? "";
            this.msg = msg;
            // Level names must match exactly, case included. Any other name, "Info" among them, is
            // drawn black.
            switch (this.level)
            {
                case "Fatal":
                case "Error":
                    levelcolor = Brushes.Red;
                    break;
                case "Warn":
                    levelcolor = Brushes.DarkOrange;
                    break;
                case "Debug":
                    levelcolor = Brushes.Blue;
                    break;
                case "Trace":
                    levelcolor = Brushes.Gray;
                    break;
                default:
                    levelcolor = Brushes.Black;
                    break;
            }
        }

        public string GetLevel()
        {
            return level;
        }

        public string GetAll()
        {
            // For example, level "Warn" and message "disk low" give "Warn|disk low".
            return level + "|" + msg;
        }
    }
}
