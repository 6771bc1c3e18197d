// Stands in for the phone's display: prints the page on top as an indented text tree.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;

namespace ZenreVia.Host
{
    // One thing on the screen: a printed line, or (Line null) an element that prints nothing but has an AutomationId.
    public class ScreenItem
    {
        public Element Element;
        public string Text;
        public string Line;
        public int Depth;
        public bool Bullet;
        // For list rows: the list and the row.
        public ListView List;
        public int Row;
    }

    public static class Screen
    {
        // The page the user sees: a modal page wins, then the flyout (when open, unless the menu is left out) or detail,
        // then a navigation stack's top.
        public static Xamarin.Forms.Page TopPage(bool withMenu = true)
        {
            Xamarin.Forms.Page main = Application.Current?.MainPage;
            if (main == null)
            {
                return null;
            }
            return Shown(main.Navigation.ModalStack.LastOrDefault() ?? main, withMenu);
        }

        static Xamarin.Forms.Page Shown(Xamarin.Forms.Page page, bool withMenu)
        {
            if (page is FlyoutPage flyout)
            {
                return Shown(withMenu && flyout.IsPresented ? flyout.Flyout : flyout.Detail, withMenu);
            }
            if (page is NavigationPage navigation && navigation.CurrentPage != null)
            {
                return Shown(navigation.CurrentPage, withMenu);
            }
            return page;
        }

        public static List<ScreenItem> Items(Xamarin.Forms.Page page = null)
        {
            page = page ?? TopPage();
            var items = new List<ScreenItem>();
            if (page == null)
            {
                return items;
            }
            foreach (ToolbarItem tool in page.ToolbarItems)
            {
                ScreenItem toolItem = Leaf(tool, tool.Text ?? ImageName(tool.IconImageSource), true);
                toolItem.Depth = 1;
                items.Add(toolItem);
            }
            items.AddRange(Normalized(Walk(page), 1));
            return items;
        }

        public static string Render(Xamarin.Forms.Page page = null)
        {
            page = page ?? TopPage();
            if (page == null)
            {
                return "(no page)";
            }
            var text = new StringBuilder();
            text.Append("== ").Append(string.IsNullOrEmpty(page.Title) ? page.GetType().Name : page.Title).Append(" ==");
            foreach (ScreenItem item in Items(page).Where(i => i.Line != null))
            {
                text.Append('\n');
                if (item.Bullet && item.Depth > 0)
                {
                    text.Append(' ', 2 * item.Depth - 2).Append("- ");
                }
                else
                {
                    text.Append(' ', 2 * item.Depth);
                }
                text.Append(item.Line);
            }
            return text.ToString();
        }

        static List<ScreenItem> Walk(Element element)
        {
            var items = new List<ScreenItem>();
            if (element is VisualElement visual && !visual.IsVisible)
            {
                return items;
            }
            switch (element)
            {
                case Label label:
                    string text = label.FormattedText != null ? string.Concat(label.FormattedText.Spans.Select(s => s.Text)) : label.Text;
                    return AddLeaf(items, label, text);
                case Button button:
                    return AddLeaf(items, button, button.Text ?? ImageName(button.ImageSource), true);
                case Entry entry:
                    string shown = string.IsNullOrEmpty(entry.Text) ? entry.Placeholder : entry.Text;
                    items.Add(Leaf(entry, shown, false, "Entry: " + shown));
                    return items;
                case Image image:
                    return AddLeaf(items, image, ImageName(image.Source), false, "Image: ");
                case Switch toggle:
                    return AddLeaf(items, toggle, toggle.IsToggled ? "on" : "off", false, "Switch: ");
                case ListView list:
                    return ListRows(list);
            }
            if (!string.IsNullOrEmpty(element.AutomationId))
            {
                items.Add(new ScreenItem { Element = element });
            }
            var blocks = ((IElementController)element).LogicalChildren.Select(Walk).Where(b => b.Any(i => i.Line != null)).ToList();
            int shift = blocks.Count > 1 ? 1 : 0;
            foreach (ScreenItem item in blocks.SelectMany(b => b))
            {
                item.Depth += shift;
                items.Add(item);
            }
            return items;
        }

        static List<ScreenItem> AddLeaf(List<ScreenItem> items, Element element, string text, bool button = false, string prefix = "")
        {
            if (!string.IsNullOrEmpty(text))
            {
                items.Add(Leaf(element, text, button, button ? null : prefix + text));
            }
            return items;
        }

        static ScreenItem Leaf(Element element, string text, bool button, string line = null)
        {
            line = line ?? (button ? "[" + text + "]" : text);
            if (!string.IsNullOrEmpty(element.AutomationId))
            {
                line += " #" + element.AutomationId;
            }
            return new ScreenItem { Element = element, Text = text, Line = line };
        }

        static List<ScreenItem> ListRows(ListView list)
        {
            var items = new List<ScreenItem>();
            ITemplatedItemsList<Cell> cells = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
            // Every row is printed, however long the list, where a phone screen shows only the
            // rows that fit and scrolls for the rest.
            for (int row = 0; row < cells.Count; row++)
            {
                items.AddRange(CellItems(list, cells[row], row));
            }
            return items;
        }

        // A row (a view cell, or the text cell of a list without a template) is a bulleted block one level in.
        static List<ScreenItem> CellItems(ListView list, Cell cell, int row)
        {
            var cellItem = new ScreenItem { Element = cell, List = list, Row = row };
            var items = new List<ScreenItem> { cellItem };
            if (cell is ViewCell viewCell && viewCell.View != null)
            {
                items.AddRange(Normalized(Walk(viewCell.View), 0));
            }
            else if (cell is TextCell textCell && !string.IsNullOrEmpty(textCell.Text))
            {
                cellItem.Text = cellItem.Line = textCell.Text;
            }
            foreach (ScreenItem item in items)
            {
                item.Depth += 1;
            }
            ScreenItem first = items.FirstOrDefault(i => i.Line != null);
            if (first != null)
            {
                first.Bullet = true;
            }
            return items;
        }

        // Shifts a block so that its least indented line sits at the given depth.
        static List<ScreenItem> Normalized(List<ScreenItem> items, int depth)
        {
            int min = items.Where(i => i.Line != null).Select(i => i.Depth).DefaultIfEmpty(depth).Min();
            foreach (ScreenItem item in items)
            {
                item.Depth += depth - min;
            }
            return items;
        }

        public static string ImageName(ImageSource source)
        {
            if (source == null)
            {
                return null;
            }
            return source is FileImageSource file ? file.File : source.GetType().Name;
        }
    }
}
