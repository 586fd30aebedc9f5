/*
 * Holds five float margin values (top, bottom, left, right and gutter), each starting at 1.00.
 */
namespace ActiveReports_Viewer.Classes
{
    public class MarginData
    {
        public float Top { get; set; } = 1.00F;

        public float Bottom { get; set; } = 1.00F;

        public float Left { get; set; } = 1.00F;

        public float Right { get; set; } = 1.00F;

        public float Gutter { get; set; } = 1.00F;
    }
}
