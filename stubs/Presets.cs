// Stand-in for the host program's presets, resources and controls libraries, which can't be had:
// only what AppExtender and the example host use.
using System.Collections.Generic;
using System.Resources;
using AlnoZa.Presets;

namespace AlnoZa.Presets
{
    public class Preset
    {
        public string Category { get; set; }
        public string Name { get; set; }
    }

    public class PresetCollection
    {
        public IList<string> Categories { get; } = new List<string>();
        public IList<Preset> Presets { get; } = new List<Preset>();
        public int DefaultPreset { get; set; }
    }
}

namespace AlnoZa.Resources
{
    public static class CommonData
    {
        public static ResourceManager ResourceManager { get; } = new ResourceManager("AlnoZa.Resources.CommonData", typeof(CommonData).Assembly);
    }
}

namespace AlnoZa.Controls
{
    public class CustomListItemRow
    {
        public string Text { get; set; }
    }

    /// <summary>
    /// A list item made of rows.
    /// </summary>
    public class CustomListItem<T> : List<T> { }

    /// <summary>
    /// A combo box entry that keeps its item and shows its text.
    /// </summary>
    public class ComboBoxItem<T>
    {
        private readonly string text;

        public ComboBoxItem(T item, string text)
        {
            Item = item;
            this.text = text;
        }

        public T Item { get; private set; }

        public override string ToString()
        {
            return text;
        }
    }

    public static class GuiLib
    {
        /// <summary>
        /// One item a preset, in order, its first row showing the preset's name.
        /// </summary>
        public static IList<CustomListItem<CustomListItemRow>> CreateCustomItemsList(IEnumerable<Preset> presets)
        {
            IList<CustomListItem<CustomListItemRow>> ret = new List<CustomListItem<CustomListItemRow>>();
            foreach (Preset p in presets)
                ret.Add(new CustomListItem<CustomListItemRow> { new CustomListItemRow { Text = p.Name } });
            return ret;
        }
    }
}
