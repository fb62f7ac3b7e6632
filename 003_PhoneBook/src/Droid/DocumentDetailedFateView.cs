/*
 * Draws a document's execution history as a vertical timeline. Each entry is a coloured circle
 * with an icon, then the author's name, an optional date and an optional type line, and entries
 * are linked by arrows. SetData turns each ExecutionNode into a precomputed Item, then invalidates
 * and requests layout. OnMeasure and OnDraw walk the same items list with the same spacing, so the
 * measured height matches what is drawn. One Paint is reused for every draw step, so each step
 * sets its colour, size and typeface before measuring or drawing text.
 */
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using PhoneBook.Core.BusinessLayer.Model.Documents.Organizer;
using Utility;

namespace PhoneBook.Droid;

public class DocumentDetailedFateView : View
{
    /// <summary>
    /// Text sizes are in sp and are turned into pixels each time the paint is prepared, so they
    /// follow the user's font scale.
    /// </summary>
    private const int userNameTextSizeInSp = 16;
    private const int dateTextSizeInSp = 13;
    private const int typeTextSizeInSp = 13;
    
    private readonly List<Item> items = new List<Item>();
    private readonly Color lineColor = ViewUtil.GetColor(Resource.Color.color_divider);
    /// <summary>
    /// The layout geometry is in pixels: the connector line thickness, the arrow length, the circle
    /// diameter, and the gap above and below each arrow.
    /// </summary>
    private readonly int lineThickness = ViewUtil.DpToPxInt(1.5f);
    private readonly int arrowH = ViewUtil.DpToPxInt(22);
    private readonly int iconSize = ViewUtil.DpToPxInt(48);
    private readonly int iconMargin = ViewUtil.DpToPxInt(4);

    private readonly Typeface userNameFont = Font.Medium;
    private readonly Typeface dateFont = Font.Regular;
    private readonly Typeface typeFont = Font.Regular;

    private readonly Color userNameTextColor = ViewUtil.GetColor(Resource.Color.color_text);
    private readonly Color dateTextColor = ViewUtil.GetColor(Resource.Color.color_secondary);
    private readonly Color typeTextColor = ViewUtil.GetColor(Resource.Color.color_tertiary);

    public DocumentDetailedFateView(Context context) : base(context)
    {
        Initialize();
    }

    public DocumentDetailedFateView(Context context, IAttributeSet attrs) : base(context, attrs)
    {
        Initialize();
    }

    public DocumentDetailedFateView(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
    {
        Initialize();
    }

    protected DocumentDetailedFateView(nint javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
    {
        Initialize();
    }

    /// <summary>
    /// All constructors share this setup. The 16dp top and bottom padding is part of the height
    /// that OnMeasure reports.
    /// </summary>
    private void Initialize()
    {
        ViewUtil.SetPaddingVertical(this, ViewUtil.DpToPxInt(16));
    }

    /// <summary>
    /// Width comes from the parent spec. Height is the vertical padding plus one circle per item
    /// plus one arrow block per gap between items. For example, 3 items with a 48dp circle, a 22dp
    /// arrow and 4dp margins give 3*48 + 2*(22+8) = 204dp plus padding. An empty list gives just
    /// the padding.
    /// </summary>
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
        var width = GetDefaultSize(0, widthMeasureSpec);
        var height = PaddingTop + PaddingBottom + iconSize * items.Count + (arrowH + iconMargin * 2) * System.Math.Max(0, items.Count - 1);
        SetMeasuredDimension(width, height);
    }

    /// <summary>
    /// Replaces all items. RequestLayout is needed as well as Invalidate, because the height
    /// depends on the item count.
    /// </summary>
    public void SetData(List<ExecutionNode> executionTree)
    {
        items.Clear();
        foreach (var node in executionTree)
        {
            items.Add(CreateItemForNode(node));
        }
        
        Invalidate();
        RequestLayout();
    }
    
    /// <summary>
    /// Builds the Item for a node. A node with no author gets a null name, which DrawItem draws as
    /// an empty string.
    /// </summary>
    private Item CreateItemForNode(ExecutionNode node)
    {
        return new Item
        {
            UserName = node.Author?.ShortName,
            DateText = GetNodeDateText(node),
            TypeText = GetNodeTypeText(node),
            Icon = GetNodeIcon(node),
            IconBgColor = GetIconBgColor(node)
        };
    }
    
    /// <summary>
    /// A node without a date gets null. DrawItem then reserves no width for a date, and the name
    /// can use the full line.
    /// </summary>
    private string GetNodeDateText(ExecutionNode node)
    {
        if (node.Date != null)
        {
            return "от " + node.Date.Value.ToString("dd.MM.yyyy");
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Only finished Execution nodes get a type line, and unfinished ones get null, so their name
    /// is centred alone. The first Resolution gets its own label. Every other type uses the text
    /// from DescriptionAttr.
    /// </summary>
    private string GetNodeTypeText(ExecutionNode node)
    {
        if (node.ExecutionType == ExecutionType.Execution)
        {
            if (node.IsFinished)
            {
                return "Отметка об исполнении";
            }
            else
            {
                return null;
            }
        }
        else if (node.ExecutionType == ExecutionType.Resolution && node.IsFirstResolution)
        {
            return "Автор первой резолюции";
        }
        else
        {
            return node.ExecutionType.DescriptionAttr();
        }
    }
    
    /// <summary>
    /// Registration, Forward and Execution (finished or not) get their own icons. Any other type
    /// falls back to the resolution icon.
    /// </summary>
    private Drawable GetNodeIcon(ExecutionNode node)
    {
        var resId = node.ExecutionType switch
        {
            ExecutionType.Registration => Resource.Drawable.ic_registration,
            ExecutionType.Forward => Resource.Drawable.ic_rerouted,
            ExecutionType.Execution => node.IsFinished ? Resource.Drawable.ic_executed : Resource.Drawable.ic_execution,
            _ => Resource.Drawable.ic_resolution
        };
        return Resources.GetDrawable(resId, null);
    }

    /// <summary>
    /// Registration is orange and Execution is green when finished, red otherwise. Every other
    /// type, Forward included, is purple when IsMy is set and dark blue otherwise.
    /// </summary>
    private Color GetIconBgColor(ExecutionNode node)
    {
        var colorId = node.ExecutionType switch
        {
            ExecutionType.Registration => Resource.Color.color_orange,
            ExecutionType.Execution => node.IsFinished ? Resource.Color.color_green : Resource.Color.color_red,
            _ => node.IsMy ? Resource.Color.color_purple : Resource.Color.color_blue_dark
        };
        return ViewUtil.GetColor(colorId);
    }

    /// <summary>
    /// Walks the items top to bottom with a running y. An arrow is drawn only before the second and
    /// later items, which matches the count-minus-one arrows in OnMeasure.
    /// </summary>
    protected override void OnDraw(Canvas canvas)
    {
        base.OnDraw(canvas);

        using var paint = new Paint(PaintFlags.AntiAlias);
        
        paint.SetStyle(Paint.Style.Fill);
        var hasPrev = false;
        var y = PaddingTop;
        
        foreach (var item in items)
        {
            if (hasPrev)
            {
                DrawArrow(canvas, paint, ref y);
            }

            DrawItem(canvas, paint, item, ref y);
            hasPrev = true;
        }

        y += PaddingBottom;
    }

    /// <summary>
    /// Advances y by iconMargin, arrowH and iconMargin again, the same block OnMeasure counts per
    /// gap. The line is centred on the circle's x and stops 1dp short of arrowH. The arrow drawable
    /// is bottom-aligned to the end of that span.
    /// </summary>
    private void DrawArrow(Canvas canvas, Paint paint, ref int y)
    {
        y += iconMargin;
        
        // Линия 
        paint.Color = lineColor;
        var lineRect = new Rect
        {
            Left = PaddingLeft + (iconSize - lineThickness) / 2,
            Top = y,
        };
        lineRect.Right = lineRect.Left + lineThickness;
        lineRect.Bottom = lineRect.Top + arrowH - ViewUtil.DpToPxInt(1);
        canvas.DrawRect(lineRect, paint);
        
        // Конец
        var drawable = Resources.GetDrawable(Resource.Drawable.ic_arrow, null);
        var drawableW = drawable.IntrinsicWidth;
        var drawableH = drawable.IntrinsicHeight;
        var l = PaddingLeft + (iconSize - drawableW) / 2;
        var t = y + arrowH - drawableH;
        var r = l + drawableW;
        var b = t + drawableH;
        drawable.SetBounds(l, t, r, b);
        drawable.Draw(canvas);

        y += arrowH + iconMargin;
    }

    /// <summary>
    /// Draws the circle and icon at the left, then the text block to its right, and advances y by
    /// exactly one iconSize.
    /// </summary>
    private void DrawItem(Canvas canvas, Paint paint, Item item, ref int y)
    {
        var innerMargin = ViewUtil.DpToPxInt(4);
        var extraSpacing = ViewUtil.DpToPxInt(2); // между userName и typeText
        
        // иконка
        paint.Color = item.IconBgColor;
        var iconRadius = iconSize / 2;
        var centerX = PaddingLeft + iconRadius;
        var centerY = y + iconRadius;
        // The circle has diameter iconSize, and the icon drawable is centred in it at its
        // intrinsic size.
        canvas.DrawCircle(centerX, centerY, iconRadius, paint);
        
        var icon = item.Icon;
        if (icon != null)
        {
            var iconW = icon.IntrinsicWidth;
            var iconH = icon.IntrinsicHeight;
            var l = centerX - iconW / 2;
            var t = centerY - iconH / 2;
            var r = l + iconW;
            var b = t + iconH;
            icon.SetBounds(l, t, r, b);
            icon.Draw(canvas);
        }

        // текст
        var x = PaddingLeft + iconSize + ViewUtil.DpToPxInt(8); // начало текста
        
        PreparePaintForUserName(paint);

        var dateText = item.DateText;
        var isDate = !string.IsNullOrEmpty(dateText);
        var dateRect = new Rect();
        if (isDate)
        {
            paint.GetTextBounds(dateText, 0, dateText.Length, dateRect);
        }
        
        // The name gets whatever width is left after the text start, minus the date width and a
        // margin when a date exists. The name is ellipsized in the middle to fit that width.
        var nameMaxWidth = canvas.Width - x - (isDate ? innerMargin + dateRect.Width() : 0); // ширина для польз. имени
        var nameText = Android.Text.TextUtils.Ellipsize(item.UserName ?? string.Empty, new Android.Text.TextPaint(paint), nameMaxWidth, Android.Text.TextUtils.TruncateAt.Middle);
        var nameTextBounds = new Rect();
        paint.GetTextBounds(nameText, 0, nameText.Length, nameTextBounds);

        var nameTextWidth = nameTextBounds.Width();
        var nameTextHeight = nameTextBounds.Height();
        var typeText = item.TypeText;
        int baseLine;
        // With no type line, the name's baseline centres its bounds height within the circle. For
        // example, iconSize 48 and name height 16 give y + 32.
        if (string.IsNullOrEmpty(typeText))
        {
            baseLine = y + (iconSize + nameTextHeight) / 2;
        }
        else
        {
            PreparePaintForTypeText(paint);
            var typeRect = new Rect();
            paint.GetTextBounds(typeText, 0, typeText.Length, typeRect);
            var typeTextHeight = typeRect.Height();
            
            // The name, the spacing and the type line form one block centred in the circle, and
            // the type baseline sits at the bottom of that block. With iconSize 48, name 16,
            // spacing 2 and type 12, the block is 30, the type baseline is y + 39, and the name
            // baseline moves up to y + 25.
            baseLine = y + iconSize - (iconSize - nameTextHeight - (extraSpacing + typeTextHeight)) / 2;
            canvas.DrawText(typeText, x, baseLine, paint);
            baseLine -= typeTextHeight + extraSpacing;
            
            // Restores the name paint, because the type line switched the shared paint.
            PreparePaintForUserName(paint);
        }
        
        canvas.DrawText(nameText, x, baseLine, paint);
        // The date follows the drawn (possibly ellipsized) name on the same baseline, after
        // innerMargin.
        x += nameTextWidth + innerMargin;
        if (isDate)
        {
            PreparePaintForDateText(paint);
            canvas.DrawText(dateText, x, baseLine, paint);
        }

        y += iconSize;
    }

    private void PreparePaintForUserName(Paint paint)
    {
        paint.Color = userNameTextColor;
        paint.TextSize = ViewUtil.SpToPx(userNameTextSizeInSp);
        paint.SetTypeface(userNameFont);
    }
    
    private void PreparePaintForDateText(Paint paint)
    {
        paint.Color = dateTextColor;
        paint.TextSize = ViewUtil.SpToPx(dateTextSizeInSp);
        paint.SetTypeface(dateFont);
    }
    
    private void PreparePaintForTypeText(Paint paint)
    {
        paint.Color = typeTextColor;
        paint.TextSize = ViewUtil.SpToPx(typeTextSizeInSp);
        paint.SetTypeface(typeFont);
    }

    /// <summary>
    /// Display values precomputed per node, so OnDraw does no lookups on the nodes.
    /// </summary>
    private class Item
    {
        public string UserName { get; set; }
        public string DateText { get; set; }
        public string TypeText { get; set; }
        public Color IconBgColor { get; set; }
        public Drawable Icon { get; set; }
    }
}
