/*
 * Touch selection handles drawn on a Canvas, with one thumb for the start and one for the end of a
 * selection. Both thumbs take this view as their DataContext, so their XAML bindings resolve
 * against StartThumbRect and EndThumbRect. Each drag delta raises TextSelectionChanged with the
 * movement vector and with IsStaticCursor set to true for the start handle and false for the end
 * handle. Completing a drag raises one more argument with a zero vector and TextSelectionCompleted
 * set to true. Original is always left empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using MiraLor;

namespace WordApp.Views;

/// <summary>
/// Interaction logic for TouchTextSelectionView.xaml
/// </summary>
public partial class TouchTextSelectionView : Canvas
{
    /// <summary>
    /// Defaults to Rect.Empty until set.
    /// </summary>
    public static readonly DependencyProperty StartThumbRectProperty =
        DependencyProperty.Register(nameof(StartThumbRect), typeof(Rect), typeof(TouchTextSelectionView), new PropertyMetadata(Rect.Empty));

    public static readonly DependencyProperty EndThumbRectProperty =
        DependencyProperty.Register(nameof(EndThumbRect), typeof(Rect), typeof(TouchTextSelectionView), new PropertyMetadata(Rect.Empty));

    public delegate void TextSelectionChange(TextSelectionChangeArg arg);

    public Rect StartThumbRect
    {
        get { return (Rect)GetValue(StartThumbRectProperty); }
        set { SetValue(StartThumbRectProperty, value); }
    }
    public Rect EndThumbRect
    {
        get { return (Rect)GetValue(EndThumbRectProperty); }
        set { SetValue(EndThumbRectProperty, value); }
    }

    public TouchTextSelectionView()
    {
        InitializeComponent();
        // Set after InitializeComponent, because the named thumbs only exist once the XAML has
        // loaded.
        this.startSelection.DataContext = this;
        this.endSelection.DataContext = this;
    }

    public event TextSelectionChange TextSelectionChanged;

    private void OnTextSelectionChanged(Vector direction, bool isStaticCursor)
    {
        // The handler is copied to a local before the null check, so a subscriber removed in
        // between cannot cause a null call. With no subscribers, the delta is dropped.
        TextSelectionChange textSelectionChange = this.TextSelectionChanged;
        if (textSelectionChange == null)
            return;
        textSelectionChange(new TextSelectionChangeArg()
        {
            Original = new Point?(),
            Direction = direction,
            IsStaticCursor = isStaticCursor,
            TextSelectionCompleted = false
        });
    }

    private void startSelection_DragDelta(object sender, DragDeltaEventArgs e)
    {
        // A delta on the start handle reports IsStaticCursor true.
        this.OnTextSelectionChanged(new Vector(e.HorizontalChange, e.VerticalChange), true);
    }

    private void endSelection_DragDelta(object sender, DragDeltaEventArgs e)
    {
        this.OnTextSelectionChanged(new Vector(e.HorizontalChange, e.VerticalChange), false);
    }

    /// <summary>
    /// Completion reports a zero vector and the same IsStaticCursor value as this handle's deltas,
    /// so a listener can tell which handle was released.
    /// </summary>
    private void startSelection_DragCompleted(object sender, DragCompletedEventArgs e)
    {
        TextSelectionChange textSelectionChange = this.TextSelectionChanged;
        if (textSelectionChange == null)
            return;
        textSelectionChange(new TextSelectionChangeArg()
        {
            Original = new Point?(),
            Direction = new Vector(),
            IsStaticCursor = true,
            TextSelectionCompleted = true
        });
    }

    private void endSelection_DragCompleted(object sender, DragCompletedEventArgs e)
    {
        TextSelectionChange textSelectionChange = this.TextSelectionChanged;
        if (textSelectionChange == null)
            return;
        textSelectionChange(new TextSelectionChangeArg()
        {
            Original = new Point?(),
            Direction = new Vector(),
            IsStaticCursor = false,
            TextSelectionCompleted = true
        });
    }
}
