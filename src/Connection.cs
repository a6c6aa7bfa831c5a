/*
 * Models a directed link between two GraphicalObject blocks and draws it with GDI+ as a line
 * ending in a filled wedge, with optional text at its midpoint. Both drawing methods and the hit
 * test start from GetStartAndEndPoints, which picks the attachment points on the blocks from the
 * static Model.VerticalOrientation flag, so changing that flag moves every connection. Draw takes
 * a free end point, so it can draw a connection whose destination is still null. DrawWithOffSet
 * and WithinBlock need Destination to be set.
 */
using System;
using System.Drawing;

namespace Ixsalix
{
	public class Connection 
	{
		public const string CLASS_NAME = "Connection";
		public const string PROPERTY_SOURCE = "Source";
		public const string PROPERTY_DESTINATION = "Destination";
		public const string PROPERTY_TEXT = "Text";
		public const string PROPERTY_SELECTED = "Selected";
		
		private GraphicalObject source;
		/// <summary>
		/// The block the arrowhead points at; it is null until assigned, and GetStartAndEndPoints()
		/// reads it without a check.
		/// </summary>
		private GraphicalObject destination;
		private bool selected;
		private string text;
	
		public Connection()
		{
			Construct();
		}
		/// <summary>
		/// Resets to the defaults; the public constructor calls it, and calling it again drops both
		/// ends and the text.
		/// </summary>
		public void Construct()
		{
			// default is empty connection
			// two ends not yet decided, 
			// not selected,
			// text is empty string
			Source = new GraphicalObject();
			Destination = null;
			selected = false;
			text = "";
		}
		public GraphicalObject Source
		{
			get {return source;}
			set {source = value;}
		}
		public GraphicalObject Destination
		{
			get {return destination;}
			set {destination = value;}
		}
		public bool Selected
		{
			get {return selected;}
			set {selected = value;}
		}
		public String Text
		{
			get {return text;}
			set {text = value;}
		}

		/// <summary>
		/// Draws in red with the end fixed at (x, y) instead of at Destination, so it works while
		/// Destination is still null; a selected connection gets a 3 px pen instead of 1 px.
		/// </summary>
		public void Draw(Graphics g, int x, int y) 
		{
			Pen pen = null;
			Brush brush = null;
			int[] start_end_points =this.GetStartAndEndPoints(x, y);
			int arrowHead_x = start_end_points[2], arrowHead_y = start_end_points[3];
			double slope = 0, deltaX = 0;
			
			pen = new Pen(Color.Red, selected ? 3 : 1);
			brush = Brushes.Red;
			g.DrawLine(pen, start_end_points[0], start_end_points[1], 
			           start_end_points[2], start_end_points[3]);
			pen.Dispose();
			
			// the influnce arrow is draw seperately from the connections
			Rectangle rect = new Rectangle(arrowHead_x - 25, arrowHead_y - 25, 50, 50);
			float arc_start = 0;
			// Atan only returns -90..90 degrees, so the sign of the change in x decides whether the
			// wedge is turned 180 degrees.
			deltaX = start_end_points[2] - start_end_points[0];
			// With deltaX of 0 the double division gives an infinite slope and Atan returns plus
			// or minus 90 degrees, so vertical lines still get a wedge.
			slope = (start_end_points[3] - start_end_points[1])/deltaX;
			arc_start = RadiansToDegrees(Math.Atan(slope));
			if (deltaX >= 0)
			{
				// GDI+ angles run clockwise from the positive x axis, so this 30 degree wedge is
				// centred on arc_start + 180 and points back toward the source; for a
				// left-to-right horizontal line (slope 0) it spans 165 to 195 degrees, left of the
				// tip.
				g.FillPie(brush, rect, 165 + arc_start, 30);
			}
			else
			{
				// Here the line heads at arc_start + 180, so pointing back at the source means
				// centring the wedge on arc_start itself.
				g.FillPie(brush, rect, arc_start - 15, 30);
			}
            // Draw connection text
            if (Text.Length == 0)
			{
				return;
			}
			// The integer midpoint becomes the top-left corner of the text; from (0, 0) to (101,
			// 50) it is (50, 25).
			int center_x = start_end_points[0] + ((start_end_points[2] - start_end_points[0]) / 2);
			int center_y = start_end_points[1] + ((start_end_points[3] - start_end_points[1]) / 2);
			Font font = new Font(GraphicalObject.TEXT_FONT_NAME, GraphicalObject.TEXT_SIZE);
			g.DrawString(Text, font, brush, center_x, center_y);
			font.Dispose();
		}
		/// <summary>
		/// Draws the stored Source-to-Destination line shifted left and up by the offsets, in the
		/// selection colour when selected and in black with a 1 px pen otherwise.
		/// </summary>
		public void DrawWithOffSet(Graphics g, int offSetX, int offSetY)
		{
			Pen pen = null;
			Brush brush = null;
			int[] start_end_points = GetStartAndEndPoints();
			int arrowHead_x = start_end_points[2], arrowHead_y = start_end_points[3];
			double slope = 0, deltaX = 0;
			
			if (this.selected) 
			{
				pen = new Pen(GraphicalObject.SELECTED_COLOR, 3);
				brush = GraphicalObject.SELECTED_BRUSH;
			}
			else 
			{
				pen = new Pen(Color.Black, selected ? 3 : 1);
				brush = Brushes.Black;
			}
	
			// Shifts the line ends and also the arrow tip copies, because arrowHead_x and
			// arrowHead_y were read before this shift.
			start_end_points[0] -= offSetX;
			start_end_points[1] -= offSetY;
			start_end_points[2] -= offSetX;
			start_end_points[3] -= offSetY;
			arrowHead_x -= offSetX;
			arrowHead_y -= offSetY;
			
			g.DrawLine(pen, start_end_points[0], start_end_points[1], 
			           start_end_points[2], start_end_points[3]);
			pen.Dispose();
			       
			// the influnce arrow is draw seperately from the connections
			Rectangle rect = new Rectangle(arrowHead_x - 25, arrowHead_y - 25, 50, 50);
			float arc_start = 0;
			deltaX = start_end_points[2] - start_end_points[0];
			slope = (start_end_points[3] - start_end_points[1])/deltaX;
			arc_start = RadiansToDegrees(Math.Atan(slope));
			if (deltaX >= 0)
			{
				g.FillPie(brush, rect, 165 + arc_start, 30);
			}
			else
			{
				g.FillPie(brush, rect, arc_start - 15, 30);
			}
            // Draw connection text
            if (Text.Length == 0)
			{
				return;
			}
			int center_x = start_end_points[0] + ((start_end_points[2] - start_end_points[0])/2);
			int center_y = start_end_points[1] + ((start_end_points[3] - start_end_points[1])/2);
			Font font = new Font(GraphicalObject.TEXT_FONT_NAME, GraphicalObject.TEXT_SIZE);
			g.DrawString(Text, font, brush, center_x, center_y);
			font.Dispose();
		}
		
		/// <summary>
		/// Returns true when the screen point lies within 4 model units of the segment. The
		/// distance is measured across horizontal and vertical segments and vertically for sloped
		/// ones.
		/// </summary>
		public bool WithinBlock(Point point, float zoomPercent , int horizontalScroll, int verticalScroll)
		{
			// Screen to model coordinates: add the scroll offsets, then divide by zoomPercent;
			// point (100, 40) with scroll (20, 0) and zoom 2 gives (60, 20).
			int map_x = (int)((point.X + horizontalScroll) / zoomPercent);
			int map_y = (int)((point.Y + verticalScroll) / zoomPercent);
			int max_x = 0, min_x = 0, max_y = 0 , min_y = 0;
			int selectRadius = 4;
			
			// determine max x and min x
			int[] start_end_points = GetStartAndEndPoints();
			
			if (start_end_points[0] > start_end_points[2])
			{
				min_x = start_end_points[2];
				max_x = start_end_points[0];
			}
			else 
			{
				min_x = start_end_points[0];
				max_x = start_end_points[2];
			}
			
			// to compare against straight lines
			if (start_end_points[1] == start_end_points[3])
			{
				// y of the point is within the select radius of the line
				bool y_Condition = ((map_y >= (start_end_points[1] - selectRadius))
				                    && (map_y <= (start_end_points[1] + selectRadius)));
				bool x_Condition = ((map_x >= min_x) && (map_x <= max_x));
				
				return y_Condition && x_Condition;
			}
			else if (start_end_points[0] == start_end_points[2])
			{
				if (start_end_points[1] > start_end_points[3])
				{
					min_y = start_end_points[3];
					max_y = start_end_points[1];
				}
				else 
				{
					min_y = start_end_points[1];
					max_y = start_end_points[3];
				}
				
				bool y_Condition = ((map_y >= min_y) && (map_y <= max_y));
				bool x_Condition = ((map_x >= (start_end_points[0] - selectRadius)) 
				                    && (map_x <= (start_end_points[0] + selectRadius)));
				return y_Condition && x_Condition;					                    
			}
			else 
			{
				// slope == 1*change in y assuming change in x = 1;
				double slope = (double)(start_end_points[3] - start_end_points[1])
								/(double)(start_end_points[2] - start_end_points[0]);
				
				// get the y interceptions to form another line inferiorly 
				// for greater range of the graphical range 4px are added for superior
				// representation of the connection correctly
				double c = start_end_points[1] - (start_end_points[0] * slope);
				// The band is the line's y at map_x plus and minus selectRadius; for (0, 0) to
				// (10, 20) the slope is 2 and c is 0, so map_x 5 gives a band of 6 to 14.
				min_y = (int)(slope * map_x + (c + selectRadius));
				max_y = (int)(slope * map_x + (c - selectRadius));
				
				// min_y is built from c + selectRadius, so it starts as the larger bound and the
				// swap puts the bounds in order.
				if (min_y > max_y)
				{
					int temp = min_y;
					min_y = max_y;
					max_y = temp;
				}
				
				// Points past either end of the segment in x are rejected even when they lie on
				// the extended line.
				if ((map_x >= min_x) && (map_x <= max_x))
				{
					return (( map_y <= max_y) && (map_y >= min_y));
				}
				
				return false;
			}
		}
		
		private static float RadiansToDegrees(double radians)
		{
			return (float)(radians * 180 / Math.PI);
		}

		// Different end points are determined by the selected connectivity type 
		private int[] GetStartAndEndPoints() 
		{
			// Returns {startX, startY, endX, endY}. Vertical orientation joins the bottom centre
			// of Source to the top centre of Destination; otherwise it joins the middle of
			// Source's right edge to the middle of Destination's left edge.
			int[] coordinates = new int[4];

			if (Model.VerticalOrientation)
			{	
				coordinates[0] = Source.Left + (Source.Width / 2); 
				coordinates[1] = Source.Top + Source.Height;
				coordinates[2] = Destination.Left + (Destination.Width / 2); 
				coordinates[3] = Destination.Top;
			}
			else
			{
				coordinates[0] = Source.Left + Source.Width;
				coordinates[1] = Source.Top + (Source.Height / 2);
				coordinates[2] = Destination.Left; 
				coordinates[3] = Destination.Top + (Destination.Height / 2);
			}
			
			return coordinates;
		}

		/// <summary>
		/// Uses the same Source end as GetStartAndEndPoints(), but the end is the given point, so
		/// Destination is not read.
		/// </summary>
		private int[] GetStartAndEndPoints(int x, int y)
		{
			int[] coordinates = new int[4];

			coordinates[2] = x; coordinates[3] = y;
			
			if (Model.VerticalOrientation)
			{	
				coordinates[0] = Source.Left + (Source.Width / 2); 
				coordinates[1] = Source.Top + Source.Height;
			}
			else
			{
				coordinates[0] = Source.Left + Source.Width;
				coordinates[1] = Source.Top + (Source.Height / 2);
			}
			return coordinates;
		}
	}
}
