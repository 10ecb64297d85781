/*
 * Provides geometry helpers for WinForms controls: a bounding box over a set of controls, centring
 * offsets, edge alignment and resizing, and vertical centring of a group box's children.
 * CenterContentVertically combines them: GetBounds measures the children, CenterPoint gives the
 * centred top, and ForEachControl shifts every child by the same amount.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;

namespace LayoutHelpers  {
   internal class ControlLayout {
      /// <summary>
      /// Each item is cast to Control; an exception thrown by the action for one control is
      /// swallowed, so the remaining controls are still visited.
      /// </summary>
      public static void ForEachControl(IEnumerable controls, Action<Control> action) {
         foreach(Control ctrl in controls) {
            try {
               action(ctrl);
            } catch {}
         }
      }

      public static Rectangle GetBounds(IEnumerable controls) {
         int minLeft = int.MaxValue;
         int minTop = int.MaxValue;
         int maxRight = int.MinValue;
         int maxBottom = int.MinValue;

         // The delegate updates the captured locals, so each control widens the running extremes
         // and the result encloses all of them.
         ForEachControl(controls, delegate(Control control) {
            minLeft = Math.Min(minLeft, control.Left);
            minTop = Math.Min(minTop, control.Top);

            maxRight = Math.Max(maxRight, control.Right);
            maxBottom = Math.Max(maxBottom, control.Bottom);
         });

         return new Rectangle(minLeft, minTop, maxRight - minLeft, maxBottom - minTop);
      }

      public static Point CenterPoint(Size form, Size control) {
         // Example: a form 300 wide and a control 100 wide give x = 100, which leaves equal
         // 100-pixel margins on both sides.
         int x = (form.Width - control.Width) / 2;
         int y = (form.Height - control.Height) / 2;
         return new Point(x, y);
      }

      public static int CenterOffset(int width, int controlWidth, int controlLeft) {
         // Example: width 300, controlWidth 100 and controlLeft 120 give 120 - 100 = 20, the
         // distance the control sits to the right of its centred position.
         return controlLeft - (width - controlWidth) / 2;
      }

      public static void AlignRight(Control control, int right) {
         control.Left = right - control.Width;
      }

      public static void AlignLeft(Control control, int left) {
         control.Left = left;
      }

      public static void StretchWidthTo(Control control, int right) {
         control.Width = right - control.Left;
      }

      public static void MoveLeftEdge(Control control, int left) {
         // Width must be computed from the current Right before Left changes; this order keeps the
         // right edge fixed while the left edge moves.
         control.Width = control.Right - left;
         control.Left = left;
      }

      public static void CenterContentVertically(GroupBox groupBox, Size formSize) {
         Rectangle minRect = GetBounds(groupBox.Controls);
         // Example: children spanning Top 10 with height 50 and a form height of 200 give a
         // centred top of 75, so moveY = 65 and every child moves down by 65.
         int moveY = CenterPoint(formSize, minRect.Size).Y - minRect.Top;
         ForEachControl(groupBox.Controls, delegate(Control control) {
            control.Top = control.Top + moveY;
         });
      }
   }
}
