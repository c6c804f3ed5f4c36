/*
 * Hosts a single view as the only visual child of an adorner, so it can float over another
 * element, and lays that view out to the element's rendered size.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace tts.Models
{
    /// <summary>
    /// 盖在被装饰元素上的弹出层，大小与被装饰元素相同
    /// </summary>
    public class OverlayAdorner : Adorner
    {
        private readonly UIElement view;

        public OverlayAdorner(UIElement adornedElement, UIElement view) : base(adornedElement)
        {
            this.view = view;
            // The view must be registered as a visual child, together with the two overrides
            // below, for WPF to render and hit-test it.
            AddVisualChild(view);
        }

        protected override int VisualChildrenCount => 1;

        protected override Visual GetVisualChild(int index) => view;

        protected override Size MeasureOverride(Size constraint)
        {
            // The incoming constraint is ignored; the view always gets the adorned element's
            // current RenderSize.
            view.Measure(AdornedElement.RenderSize);
            return AdornedElement.RenderSize;
        }

        protected override Size ArrangeOverride(Size finalSize)
        {
            view.Arrange(new Rect(finalSize));
            return finalSize;
        }

        /// <summary>
        /// 透明填充整个区域，使弹出层挡住下面的点击
        /// </summary>
        protected override void OnRender(DrawingContext drawingContext)
        {
            drawingContext.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
        }
    }
}
