/*
 * Defines the drawing contract shared by the shapes: Shape holds colours, pen style, visibility
 * and a calibration unit. Its Draw runs the subclass's DrawShape only when Visible is true and
 * ShapeIsEmpty returns false. ShapeComposite keeps child shapes in a list and draws each through
 * the child's own Draw, so every child applies its own visibility and emptiness checks.
 * ShapeCompositeResult adds a description and gathers result data from children that implement
 * IResult. Before reading them, it pushes its calibration unit into each child that implements
 * ICalibrated.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using XResult;
using XCalibration;
using System.ComponentModel;

namespace XShape
{
    //基本形状类
    public abstract class Shape : IShape, ICalibrated
    {
        Color penColor     = Color.Black;//形状颜色
        Color textColor    = Color.Black;//文本颜色
        Color brushColor   = Color.Black;//刷子颜色
        DashStyle penStyle;              //画笔样式
        bool   visible = true;//是否可见
        /// <summary>
        /// Each shape starts with UnitCalibration.UnitCalibrationU until SetUnit replaces it,
        /// either directly or from a ShapeCompositeResult that holds the shape.
        /// </summary>
        ICalibration caliUnit = UnitCalibration.UnitCalibrationU;

        public Color PenColor
        {
            get { return penColor; }
            set { penColor = value; }
        }

        public DashStyle PenStyle
        {
            get { return penStyle; }
            set { penStyle = value; }
        }
        public Color BrushColor
        {
            get { return brushColor; }
            set { brushColor = value; }
        }
       
        public Color TextColor
        {
            get { return textColor; }
            set { textColor = value; }
        }

        public Font TextFont
        {
            // The font lives on the shared FontHelper instance, not on the shape. Setting TextFont
            // on one shape changes it for every shape that reads it.
            get { return DataHelper.FontHelper.Instance.TextFont ; }
            set { DataHelper.FontHelper.Instance.TextFont = value; }
        }


        [Browsable(false)]
        public bool IsEmpty
        {
            get { return ShapeIsEmpty(); }
        }

        [Browsable(false)]
        public bool Visible
        {
            set { visible = value; }
            get { return visible; }
        }

        public abstract void Empty() ;
        public abstract bool ShapeIsEmpty();

        /// <summary>
        /// DrawShape is protected, so callers go through Draw. The checks here keep hidden or empty
        /// shapes from being drawn.
        /// </summary>
        public void Draw(Graphics g)
        {
            if (Visible && !IsEmpty)
            {
                DrawShape(g);
            }
        }

        protected abstract void DrawShape(Graphics g);
        public ICalibration GetUnit()
        {
            return caliUnit;
        }
        public void SetUnit(ICalibration Unit)
        {
            caliUnit = Unit;
        }
    }

    //图形组合类
    public class ShapeComposite : Shape
    {
        /// <summary>
        /// Elements are read as IShape while drawing. Anything put in through the Shapes setter
        /// must implement IShape, or the foreach cast throws.
        /// </summary>
        ArrayList shapes = new ArrayList();
        protected override void DrawShape(System.Drawing.Graphics g)
        {
            foreach (IShape s in shapes)
            {
                s.Draw(g);
            }
        }

        public ArrayList Shapes
        {
            get { return shapes; }
            set { shapes = value; }
        }

        public void Add(IShape shape)
        {
            shapes.Add(shape);
        }
        public override void Empty()
        {
            shapes .Clear();
        }
        /// <summary>
        /// A composite with no children is empty and Draw skips it. A composite whose children are
        /// all hidden or empty is not empty, but draws nothing visible.
        /// </summary>
        public override bool ShapeIsEmpty()
        {
            return shapes .Count  == 0;
        }

    }

    public class ShapeCompositeResult : ShapeComposite,IResult
    {
        string description;
        /// <summary>
        /// Setting CaliUnit also sets the base calibration that GetUnit returns, so getData gives
        /// the children this unit.
        /// </summary>
        ICalibration caliUnit = UnitCalibration.UnitCalibrationU;

        public string Description
        {
            get { return description; }
            set { description = value; }
        }

        #region IResult 成员
        public string getDescription()
        {
            return MultiLanguge.StringManager.Instance.GetString(description);
        }

        public List<IResultData> getData()
        {
            List<IResultData> datas = new List<IResultData>();
            // The unit is set on each child before its data is read, so a child's values use this
            // composite's unit even if the child was added after CaliUnit was set. Objects that
            // are neither ICalibrated nor IResult are skipped.
            foreach (object obj in Shapes)
            {
                ICalibrated item = obj as ICalibrated;                   
                if (item != null) item.SetUnit(GetUnit());
                IResult it = obj as IResult;
                if (it != null)
                    datas.AddRange(it.getData());
            }
            return datas;
        }

        #endregion

        public ICalibration CaliUnit
        {
            get { return caliUnit; }
            set 
            {
                caliUnit = value;
                SetUnit(value);
                foreach (object obj in Shapes)
                {
                    ICalibrated item = obj as ICalibrated;
                    if (item != null) item.SetUnit(caliUnit);
                }
            }
        }

    }
}
