/*
 * Runs a drawing command outside any view. The command draws onto a private 400x400 canvas after
 * every mouse event, and each shape it hands on through Processed is collected in Results for the
 * tests to read. The static Answer helper lets tests reply to modal dialogs that the code under
 * test opens.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using XCalibration;
using XCommand;
using XResult;
using XShape;

namespace Tests
{
    /// <summary>Drives a tool as the view does: each mouse event, then a repaint.</summary>
    class ToolDriver
    {
        /// <summary>
        /// 0.5 millimetres per pixel in both axes, so a 100-pixel length reads 50.00mm.
        /// </summary>
        public static readonly ICalibration HalfMm = new XCalibrationBase("t", CalibrationUint.mm, 0.5f, 0.5f);

        readonly Bitmap canvas = new Bitmap(400, 400);
        readonly Graphics graphics;
        public readonly ICommand Command;
        public readonly List<ProcessedEventArgs> Results = new List<ProcessedEventArgs>();

        public ToolDriver(ICommand command, Image source)
        {
            graphics = Graphics.FromImage(canvas);
            Command = command;
            Command.SetSourceImage(source);
            // Subscribed in the constructor so that results from the very first event are kept.
            Command.Processed += (s, e) => Results.Add(e);
        }

        public static ToolDriver Manual(Type tool, Image source = null)
        {
            // The tool is matched by exact type, and Single throws if the manager has none or
            // several of it. A missing source becomes a blank 400x400 bitmap.
            ICommandTool found = XCommandCreator.CreateCommandToolManager().Commands.Single(c => c.GetType() == tool);
            return new ToolDriver(found.Command, source ?? new Bitmap(400, 400));
        }

        void Event(Action<MouseButtons, Point> handler, MouseButtons button, Point pt)
        {
            handler(button, pt);
            // Drawing after each event mirrors the view's repaint, so the drawing code sees every
            // intermediate state.
            Command.Draw(graphics);
        }

        public ToolDriver Drag(int x1, int y1, int x2, int y2)
        {
            Event(Command.OnMouseDown, MouseButtons.Left, new Point(x1, y1));
            Event(Command.OnMouseMove, MouseButtons.Left, new Point((x1 + x2) / 2, (y1 + y2) / 2));
            Event(Command.OnMouseMove, MouseButtons.Left, new Point(x2, y2));
            Event(Command.OnMouseUp, MouseButtons.Left, new Point(x2, y2));
            return this;
        }

        public ToolDriver Click(int x, int y, MouseButtons button = MouseButtons.Left)
        {
            Event(Command.OnMouseMove, MouseButtons.None, new Point(x, y));
            Event(Command.OnMouseDown, button, new Point(x, y));
            Event(Command.OnMouseUp, button, new Point(x, y));
            return this;
        }

        public ToolDriver Clicks(params int[] xy)
        {
            // Reads the numbers as x,y pairs.
            for (int i = 0; i < xy.Length; i += 2) Click(xy[i], xy[i + 1]);
            return this;
        }

        /// <summary>The one result handed on, its texts in half-millimetre pixels.</summary>
        public string[] Data()
        {
            // Single throws unless exactly one result was handed on.
            IShape shape = Results.Single().Result;
            ((ICalibrated)shape).SetUnit(HalfMm);
            return ((IResult)shape).getData().Select(d => d.Description + ":" + d.DataDescription).ToArray();
        }

        /// <summary>Answers the next dialog of type T shown while a tool waits on it.</summary>
        public static void Answer<T>(Action<T> answer, Func<T, bool> which = null) where T : Form
        {
            // A WinForms timer ticks on the UI thread, also while a modal dialog runs its own
            // message loop, so polling every 50 ms finds the dialog once it is shown.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                T dialog = Application.OpenForms.OfType<T>().LastOrDefault(f => f.Visible && f.Modal && (which == null || which(f)));
                if (dialog == null) return;
                // Stopping and disposing before answering makes each call answer only one dialog;
                // an Answer made inside the handler gets its own timer.
                timer.Stop();
                timer.Dispose();
                answer(dialog);
            };
            timer.Start();
        }
    }
}
