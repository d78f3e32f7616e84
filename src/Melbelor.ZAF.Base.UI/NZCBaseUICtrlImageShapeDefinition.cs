/*
 * Shows an image scaled by a zoom factor inside a scrolling panel and keeps a list of shapes whose
 * points are in image coordinates, converting mouse positions with ToImage and ToScreen. A left
 * press either grabs a point of a visible shape and drags it, or starts a new shape of the type
 * picked with a drawing button; lines and circles end on release, multi-point shapes on a
 * double-click. The host learns of new, changed, duplicated and deleted shapes through events,
 * decides visibility through IsShapeVisible and keeps the selection in the object given to
 * SetShapeSelectionInterface. Drawing needs an image from SetImage, which also turns the toolbar
 * on.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using Melbelor.ZAF.Base.Service;
using Melbelor.ZAF.Text;

namespace Melbelor.ZAF.Base.UI
{
    /// <summary>
    /// Receives the shape that was created, deleted or changed.
    /// </summary>
    public delegate void ShapeEventHandler(NZCBaseSShapeBase shape);

    /// <summary>
    /// Receives the right-clicked shape and its offset copy, which the control has already added to
    /// its own list.
    /// </summary>
    public delegate void ShapeDuplicatedEventHandler(NZCBaseSShapeBase shapeOriginal, NZCBaseSShapeBase shapeDuplicate);

    /// <summary>
    /// bVisible comes in as true; a handler sets it to false to hide the shape, and with several
    /// handlers each sees the value left by the one before.
    /// </summary>
    public delegate void ShapeVisibilityEventHandler(NZCBaseSShapeBase shape, ref bool bVisible);

    /// <summary>
    /// Shows an image, with a drawing button per shape to measure, and lets the user draw, select, change and delete shapes on it.
    /// </summary>
    public class NZCBaseUICtrlImageShapeDefinition : UserControl
    {
        #region Private Fields

        /// <summary>
        /// Tolerance in screen pixels, so a shape is as easy to hit at any zoom; used both for
        /// grabbing points and for picking shapes on a right click.
        /// </summary>
        private const int m_iPickDistance = 5;
        /// <summary>
        /// One shared blank image for every drawing button, shown when a button is created without
        /// text.
        /// </summary>
        private static readonly Bitmap m_placeholderImage = new Bitmap(16, 16);

        private readonly ToolStrip m_toolStrip = new ToolStrip();
        private readonly ToolStripButton m_btnZoomIn;
        private readonly ToolStripButton m_btnZoomOut;
        private readonly List<ToolStripButton> m_drawingButtons = new List<ToolStripButton>();
        private readonly Panel m_panel = new Panel { Dock = DockStyle.Fill, AutoScroll = true };
        private readonly PictureBox m_surface = new PictureBox();
        private readonly ContextMenuStrip m_contextMenu = new ContextMenuStrip();

        /// <summary>
        /// The shapes shown, in paint order; later entries are drawn on top and are tried first
        /// when hit testing.
        /// </summary>
        private List<NZCBaseSShapeBase> m_shapes = new List<NZCBaseSShapeBase>();
        private Bitmap m_image;
        private Color m_shapeColor = Color.Yellow;
        private float m_fZoom = 1;
        /// <summary>
        /// Stays -1 until a drawing button is checked through SelectedToolStripButtonIndex.
        /// </summary>
        private int m_iSelectedButtonIndex = -1;
        private NZIBaseUIShapeSelectionInterface m_shapeSelection;
        /// <summary>
        /// The shape being drawn; it is painted but is not in m_shapes, and so cannot be picked,
        /// until FinishDrawing adds it.
        /// </summary>
        private NZCBaseSShapeBase m_shapeDrawn;
        private NZCBaseSShapeBase m_shapeDragged;
        /// <summary>
        /// Index in m_shapeDragged.ShapePoints of the point that follows the mouse.
        /// </summary>
        private int m_iDraggedPoint;
        /// <summary>
        /// The shape under the last right click, which the Delete, Duplicate and Color handlers act
        /// on.
        /// </summary>
        private NZCBaseSShapeBase m_shapeContextMenu;

        #endregion

        #region Constructors

        /// <summary>
        /// Create the control with its zoom buttons and context menu.
        /// </summary>
        public NZCBaseUICtrlImageShapeDefinition()
        {
            // Zoom in and out multiply and divide by the same factor, so one step each way returns
            // to the previous zoom, for example 1 to 1.25 and back.
            m_btnZoomIn = new ToolStripButton("+", null, (s, e) => SetZoom(m_fZoom * 1.25f)) { ToolTipText = NZCTxtStrings.ZoomIn };
            m_btnZoomOut = new ToolStripButton("-", null, (s, e) => SetZoom(m_fZoom / 1.25f)) { ToolTipText = NZCTxtStrings.ZoomOut };
            m_toolStrip.Items.AddRange(new ToolStripItem[] { m_btnZoomIn, m_btnZoomOut, new ToolStripSeparator() });

            m_contextMenu.Items.Add(NZCTxtStrings.Delete, null, contextMenu_Delete);
            m_contextMenu.Items.Add(NZCTxtStrings.Duplicate, null, contextMenu_Duplicate);
            m_contextMenu.Items.Add(NZCTxtStrings.Color, null, contextMenu_Color);

            m_surface.MouseDown += Surface_MouseDown;
            m_surface.MouseMove += Surface_MouseMove;
            m_surface.MouseUp += Surface_MouseUp;
            m_surface.Paint += Surface_Paint;

            m_panel.Controls.Add(m_surface);
            Controls.Add(m_panel);
            Controls.Add(m_toolStrip);
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by FinishDrawing after the shape has been added to the list.
        /// </summary>
        public event ShapeEventHandler ShapeCreated;

        /// <summary>
        /// Raised only from the context menu, not by DeleteShape.
        /// </summary>
        public event ShapeEventHandler ShapeDeleted;

        /// <summary>
        /// Raised once when the mouse is released after dragging a point, not on each move.
        /// </summary>
        public event ShapeEventHandler ShapeModified;

        public event ShapeDuplicatedEventHandler ShapeDuplicated;

        /// <summary>
        /// Asked for each shape on every paint and every hit test.
        /// </summary>
        public event ShapeVisibilityEventHandler IsShapeVisible;

        public event EventHandler<ColorSelectedArg> ShapeColorSelected;

        #endregion

        #region Properties

        /// <summary>
        /// The shape that a new drawing makes.
        /// </summary>
        public ShapeType SelectedDrawingShape { get; set; }

        /// <summary>
        /// The colour of selected shapes.
        /// </summary>
        public Color SelectedShapeColor { get; set; } = Color.White;

        /// <summary>
        /// Show Delete, Duplicate and Color... on a right click on a shape.
        /// </summary>
        public bool ShowContextMenuOnRightMouseClick { get; set; }

        /// <summary>
        /// Show the zoom in and out buttons.
        /// </summary>
        public bool ShowZoomButtons
        {
            // The two zoom buttons are always set together, so the getter reads only one of them.
            get => m_btnZoomIn.Available;
            set
            {
                m_btnZoomIn.Available = value;
                m_btnZoomOut.Available = value;
            }
        }

        /// <summary>
        /// The index of the checked drawing button (0 is the first added).
        /// </summary>
        public int SelectedToolStripButtonIndex
        {
            get => m_iSelectedButtonIndex;
            set
            {
                // An index outside the drawing buttons is ignored and the current selection stays.
                if (value >= 0 && value < m_drawingButtons.Count)
                {
                    m_iSelectedButtonIndex = value;
                    for (int i = 0; i < m_drawingButtons.Count; i++)
                    {
                        m_drawingButtons[i].Checked = i == value;
                    }
                    // The Tag holds the ShapeType set in AddToolStripButton, so checking a button
                    // also chooses what a new drawing makes.
                    SelectedDrawingShape = (ShapeType)m_drawingButtons[value].Tag;
                }
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Add a drawing button for a shape; returns its index among the drawing buttons.
        /// </summary>
        public int AddToolStripButton(ShapeType shapeType, string strText, bool bShowText)
        {
            // Strips the enum prefix from the shape name, so "Length" with NZEShapeTypeLine
            // becomes "Length (Line)".
            string strButtonText = strText + " (" + shapeType.ToString().Substring("NZEShapeType".Length) + ")";
            ToolStripButton button = new ToolStripButton(strButtonText, m_placeholderImage)
            {
                Tag = shapeType,
                ToolTipText = strButtonText,
                DisplayStyle = bShowText ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image
            };
            // The index is looked up when the button is clicked rather than captured when it is
            // added.
            button.Click += (s, e) => SelectedToolStripButtonIndex = m_drawingButtons.IndexOf(button);
            m_drawingButtons.Add(button);
            m_toolStrip.Items.Add(button);
            return m_drawingButtons.Count - 1;
        }

        /// <summary>
        /// Turn the buttons and drawing on or off.
        /// </summary>
        public void EnableControls(bool bEnable)
        {
            m_toolStrip.Enabled = bEnable;
        }

        /// <summary>
        /// Show an image (drawing is on) or none (drawing is off).
        /// </summary>
        public void SetImage(Bitmap image)
        {
            m_image = image;
            // Drops a half-drawn shape, whose points belong to the previous image, before
            // re-applying the current zoom to resize the surface to the new image.
            m_shapeDrawn = null;
            // Surface_MouseDown starts a new shape only while the toolbar is enabled, so without
            // an image no drawing begins.
            EnableControls(image != null);
            SetZoom(m_fZoom);
        }

        /// <summary>
        /// Zoom so that an image of the size fits the control.
        /// </summary>
        public void DetermineZoomPercentageToFitImageWithDimension(int iWidth, int iHeight)
        {
            // Takes the smaller ratio so the whole image fits: a 400 by 300 panel and an 800 by
            // 400 image give min(0.5, 0.75) = 0.5.
            SetZoom(Math.Min((float)m_panel.ClientSize.Width / iWidth, (float)m_panel.ClientSize.Height / iHeight));
        }

        /// <summary>
        /// Surface_MouseDown resets this selection and adds a grabbed shape to it, and
        /// Surface_Paint asks it which shapes to highlight; with none set, no shape is shown as
        /// selected.
        /// </summary>
        public void SetShapeSelectionInterface(NZIBaseUIShapeSelectionInterface shapeSelection)
        {
            m_shapeSelection = shapeSelection;
        }

        /// <summary>
        /// The colour of every unselected shape; the surface is repainted at once.
        /// </summary>
        public void SetShapeColor(Color color)
        {
            m_shapeColor = color;
            m_surface.Invalidate();
        }

        public void SetShapes(List<NZCBaseSShapeBase> shapes)
        {
            // Copies the list, so adding or removing shapes here leaves the caller's list
            // unchanged, while the shape objects themselves are shared and dragging changes them
            // in place.
            m_shapes = new List<NZCBaseSShapeBase>(shapes);
            m_surface.Invalidate();
        }

        public void ClearShapes()
        {
            SetShapes(new List<NZCBaseSShapeBase>());
        }

        /// <summary>
        /// Remove a shape without raising <see cref="ShapeDeleted"/>.
        /// </summary>
        public void DeleteShape(NZCBaseSShapeBase shape)
        {
            m_shapes.Remove(shape);
            m_surface.Invalidate();
        }

        /// <summary>
        /// A copy of the image.
        /// </summary>
        public Bitmap GetImageClone()
        {
            // Throws when no image has been set, since m_image is null then.
            return (Bitmap)m_image.Clone();
        }

        #endregion

        #region Private Methods

        private void SetZoom(float fZoom)
        {
            // Clamps the zoom at 0.05 so it never reaches zero or turns negative, which would
            // break the divisions in ToImage.
            m_fZoom = Math.Max(fZoom, 0.05f);
            // The surface takes the scaled image size, truncated: an 800 by 600 image at zoom 1.25
            // gives 1000 by 750, and the panel scrolls when that exceeds it.
            m_surface.Size = m_image == null ? Size.Empty : new Size((int)(m_image.Width * m_fZoom), (int)(m_image.Height * m_fZoom));
            m_surface.Invalidate();
        }

        private Point ToImage(Point point)
        {
            // Screen to image: at zoom 0.5 a click at (101, 50) maps to image point (202, 100).
            return new Point((int)Math.Round(point.X / m_fZoom), (int)Math.Round(point.Y / m_fZoom));
        }

        private Point ToScreen(Point point)
        {
            return new Point((int)Math.Round(point.X * m_fZoom), (int)Math.Round(point.Y * m_fZoom));
        }

        private static double DistanceToSegment(PointF p, PointF a, PointF b)
        {
            double dLength2 = (b.X - a.X) * (b.X - a.X) + (b.Y - a.Y) * (b.Y - a.Y);
            // t is where p projects onto the segment, clamped to its ends; a zero-length segment
            // gives t = 0, the distance to a. For a = (0,0), b = (10,0), p = (15,3): t = 1.5
            // clamps to 1, distance sqrt(25 + 9), about 5.83.
            double t = dLength2 == 0 ? 0 : Math.Max(0, Math.Min(1, ((p.X - a.X) * (b.X - a.X) + (p.Y - a.Y) * (b.Y - a.Y)) / dLength2));
            return NZCBaseSShapeBase.Distance(p, new PointF((float)(a.X + t * (b.X - a.X)), (float)(a.Y + t * (b.Y - a.Y))));
        }

        /// <summary>
        /// Whether the handlers of IsShapeVisible let the shape be drawn and picked.
        /// </summary>
        private bool IsShown(NZCBaseSShapeBase shape)
        {
            bool bVisible = true;
            IsShapeVisible?.Invoke(shape, ref bVisible);
            return bVisible;
        }

        private NZCBaseSShapeBase FindShapeAt(Point location)
        {
            // Walks the shapes from top to bottom so the one drawn last wins where shapes overlap;
            // hidden shapes are skipped.
            foreach (NZCBaseSShapeBase shape in Enumerable.Reverse(m_shapes).Where(IsShown))
            {
                Point[] points = shape.ShapePoints.Select(ToScreen).ToArray();
                double dDistance;
                if (shape.ShapeType == ShapeType.NZEShapeTypeCircle)
                {
                    // For a circle only the distance to the rim counts, so a click near the centre
                    // of a large circle does not pick it.
                    dDistance = Math.Abs(NZCBaseSShapeBase.Distance(location, points[0]) - NZCBaseSShapeBase.Distance(points[0], points[1]));
                }
                else
                {
                    // A polygon has one more segment than a line with the same points; the modulo
                    // joins the last point back to the first.
                    int nSegments = shape.ShapeType == ShapeType.NZEShapeTypeMultiPointPolygon ? points.Length : points.Length - 1;
                    dDistance = Enumerable.Range(0, nSegments).Min(i => DistanceToSegment(location, points[i], points[(i + 1) % points.Length]));
                }

                if (dDistance <= m_iPickDistance)
                {
                    return shape;
                }
            }

            return null;
        }

        private void FinishDrawing()
        {
            NZCBaseSShapeBase shape = m_shapeDrawn;
            m_shapeDrawn = null;
            m_shapes.Add(shape);
            m_surface.Invalidate();
            ShapeCreated?.Invoke(shape);
        }

        #endregion

        #region Event Handlers

        internal void Surface_MouseDown(object sender, MouseEventArgs e)
        {
            Point point = ToImage(e.Location);

            if (e.Button == MouseButtons.Right)
            {
                m_shapeContextMenu = FindShapeAt(e.Location);
                if (ShowContextMenuOnRightMouseClick && m_shapeContextMenu != null)
                {
                    m_contextMenu.Show(m_surface, e.Location);
                }
            }
            else if (e.Button == MouseButtons.Left && m_image != null)
            {
                if (m_shapeDrawn != null)
                {
                    // A multi-point shape: a click adds a point, a double-click ends the shape
                    List<Point> points = m_shapeDrawn.ShapePoints;
                    // One point of the list is the rubber-band point under the cursor, so it is
                    // left out of the count checked against this minimum.
                    int nMinimumPoints = m_shapeDrawn.ShapeType == ShapeType.NZEShapeTypeMultiPointPolygon ? 3 : 2;
                    if (e.Clicks == 1)
                    {
                        // A single click fixes the rubber-band point where clicked and appends a
                        // new one that follows the mouse.
                        points[points.Count - 1] = point;
                        points.Add(point);
                    }
                    else if (points.Count - 1 >= nMinimumPoints)
                    {
                        // A double-click arrives after its first press has already added a point,
                        // so the trailing rubber-band point is dropped. Clicks at A and B, then a
                        // double-click at C, leave [A, B, C, C] and then [A, B, C]; a polygon
                        // needs three points left.
                        points.RemoveAt(points.Count - 1);
                        FinishDrawing();
                    }
                    return;
                }

                foreach (NZCBaseSShapeBase shape in Enumerable.Reverse(m_shapes).Where(IsShown))
                {
                    // Tests the shape's points in screen coordinates against the raw mouse
                    // position, so the tolerance is in screen pixels.
                    int iPoint = shape.ShapePoints.FindIndex(p => NZCBaseSShapeBase.Distance(ToScreen(p), e.Location) <= m_iPickDistance);
                    if (iPoint >= 0)
                    {
                        m_shapeSelection?.ResetSelection();
                        m_shapeSelection?.AddShapeToSelection(shape);
                        m_shapeDragged = shape;
                        m_iDraggedPoint = iPoint;
                        return;
                    }
                }

                if (m_toolStrip.Enabled && SelectedDrawingShape != ShapeType.NZEShapeTypeNone)
                {
                    // Both points start at the press; the second then follows the mouse in
                    // Surface_MouseMove.
                    m_shapeDrawn = new NZCBaseSShapeBase(SelectedDrawingShape, new[] { point, point });
                }
            }
        }

        internal void Surface_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_shapeDragged != null)
            {
                // The grabbed point takes the mouse position in image coordinates directly.
                m_shapeDragged.ShapePoints[m_iDraggedPoint] = ToImage(e.Location);
            }
            else if (m_shapeDrawn != null)
            {
                m_shapeDrawn.ShapePoints[m_shapeDrawn.ShapePoints.Count - 1] = ToImage(e.Location);
            }
            else
            {
                // Returns before repainting when nothing is being dragged or drawn.
                return;
            }

            m_surface.Invalidate();
        }

        internal void Surface_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (m_shapeDragged != null)
            {
                NZCBaseSShapeBase shape = m_shapeDragged;
                m_shapeDragged = null;
                // The drag is cleared before the event, so a handler sees a finished drag; it is
                // raised even when the point did not move.
                ShapeModified?.Invoke(shape);
            }
            else if (m_shapeDrawn != null && (m_shapeDrawn.ShapeType == ShapeType.NZEShapeTypeLine || m_shapeDrawn.ShapeType == ShapeType.NZEShapeTypeCircle))
            {
                // A press and release at the same spot makes a zero-length line or circle, which
                // is discarded instead of added. Multi-point shapes are not finished here but by a
                // double-click in Surface_MouseDown.
                if (m_shapeDrawn.ShapePoints[0] != m_shapeDrawn.ShapePoints[1])
                {
                    FinishDrawing();
                }
                else
                {
                    m_shapeDrawn = null;
                }
            }
        }

        private void Surface_Paint(object sender, PaintEventArgs e)
        {
            if (m_image == null)
            {
                return;
            }

            // Stretches the image over the surface, which SetZoom sized to the zoomed image.
            e.Graphics.DrawImage(m_image, 0, 0, m_surface.Width, m_surface.Height);

            // The shape in progress is painted last, on top of the others.
            foreach (NZCBaseSShapeBase shape in m_shapeDrawn == null ? m_shapes : m_shapes.Concat(new[] { m_shapeDrawn }))
            {
                if (!IsShown(shape))
                {
                    continue;
                }

                bool bSelected = m_shapeSelection != null && m_shapeSelection.IsShapeSelected(shape);
                Point[] points = shape.ShapePoints.Select(ToScreen).ToArray();

                // Selected shapes get SelectedShapeColor and a 3-pixel pen, all others the shared
                // shape colour and 2 pixels.
                using (Pen pen = new Pen(bSelected ? SelectedShapeColor : m_shapeColor, bSelected ? 3 : 2))
                using (Brush brush = new SolidBrush(pen.Color))
                {
                    if (shape.ShapeType == ShapeType.NZEShapeTypeCircle)
                    {
                        float fRadius = (float)NZCBaseSShapeBase.Distance(points[0], points[1]);
                        e.Graphics.DrawEllipse(pen, points[0].X - fRadius, points[0].Y - fRadius, 2 * fRadius, 2 * fRadius);
                    }
                    else if (shape.ShapeType == ShapeType.NZEShapeTypeMultiPointPolygon && points.Length > 2)
                    {
                        // A polygon with fewer than three points, as while it is being drawn,
                        // falls through and is drawn as open lines.
                        e.Graphics.DrawPolygon(pen, points);
                    }
                    else
                    {
                        e.Graphics.DrawLines(pen, points);
                    }

                    if (bSelected)
                    {
                        foreach (Point point in points)
                        {
                            // A 7 by 7 handle centred on each point marks the shape as selected.
                            e.Graphics.FillRectangle(brush, point.X - 3, point.Y - 3, 7, 7);
                        }
                    }

                    if (shape.Label != null)
                    {
                        // The label sits 4 pixels right of and below the shape's first point.
                        e.Graphics.DrawString(shape.Label, Font, brush, points[0].X + 4, points[0].Y + 4);
                    }
                }
            }
        }

        private void contextMenu_Delete(object sender, EventArgs e)
        {
            DeleteShape(m_shapeContextMenu);
            ShapeDeleted?.Invoke(m_shapeContextMenu);
        }

        private void contextMenu_Duplicate(object sender, EventArgs e)
        {
            NZCBaseSShapeBase shapeDuplicate = m_shapeContextMenu.Clone();
            // The copy is moved 20 image pixels right and down so it does not cover the original;
            // Clone gives it its own points but keeps the original's Label and Tag.
            shapeDuplicate.ApplyOffset(new Size(20, 20));
            m_shapes.Add(shapeDuplicate);
            m_surface.Invalidate();
            ShapeDuplicated?.Invoke(m_shapeContextMenu, shapeDuplicate);
        }

        private void contextMenu_Color(object sender, EventArgs e)
        {
            using (ColorDialog colorDialog = new ColorDialog { Color = m_shapeColor })
            {
                if (colorDialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The chosen colour applies to every unselected shape, not only the
                    // right-clicked one; ShapeColorSelected then passes it on.
                    SetShapeColor(colorDialog.Color);
                    ShapeColorSelected?.Invoke(this, new ColorSelectedArg(colorDialog.Color));
                }
            }
        }

        #endregion
    }
}
