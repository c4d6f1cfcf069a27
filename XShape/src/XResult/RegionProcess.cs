/*
 * Implements both IResult and IShape with a name as its only state: the description is the name,
 * IsEmpty is fixed at true, getData returns null rather than a list, and Empty and Draw do
 * nothing.
 */
using System.Collections.Generic;
using System.Drawing;
using XCalibration;
using XShape;

namespace XResult
{
    public class RegionProcess : IResult,IShape
    {
        string name;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string getDescription()
        {
            return name;
        }
        public bool Visible { get; set; }
        public bool IsEmpty { get { return  true; } }
        public Color PenColor { get; set; }
        public Color BrushColor { get; set; }
        public Color TextColor { get; set; }

        public List<IResultData> getData()
        {
            return null;
        }

        public void Empty()
        {
        }

        public void Draw(Graphics g)
        {

        }

     
    }
}
