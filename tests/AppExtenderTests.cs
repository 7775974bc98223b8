/*
 * Tests AppExtender only through IAppExtender, the way a host would use it. xUnit creates a new
 * instance for each test, so each test gets its own form holding btnPaste and cmbPreset, a log
 * that keeps its lines, and an empty PropsProvider, with Init already run on them by the
 * constructor. Most tests then call Start, which sends INIT_APP_COMPONENTS with generated presets.
 * They reach the category combo that action adds by its name cmbCategory, drive it through
 * SelectedIndex, and check the preset combo, stored settings and log.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.AppFxApi.Defs;
using AlnoZa.Controls;
using AlnoZa.Presets;
using Xunit;

namespace AlnoZa.YTConverterAppExt.Tests
{
    // One class: AppExtender.Log is static, so the tests must not run in parallel.
    public class AppExtenderTests
    {
        class ListLog : ILogWriter
        {
            public readonly List<string> Lines = new List<string>();
            public bool IsInfoEnabled { get { return true; } }
            public bool IsTraceEnabled { get { return true; } }
            public void Info(string message) { Lines.Add(message); }
            public void Trace(string message) { Lines.Add(message); }
            public void Error(string message) { Lines.Add(message); }
        }

        readonly ListLog log = new ListLog();
        readonly Form form = new Form();
        /// <summary>
        /// Placed where the example host puts it, so the lefts and widths asserted below start from
        /// Left 100.
        /// </summary>
        readonly ComboBox cmbPreset = new ComboBox { Name = "cmbPreset", Left = 100, Top = 13 };
        readonly PropsProvider props = new PropsProvider();
        readonly IAppExtender extender = new AppExtender();

        public AppExtenderTests()
        {
            form.Controls.Add(new Button { Name = "btnPaste", Left = 10, Width = 75 });
            form.Controls.Add(cmbPreset);
            extender.Init(log, form, null, props, null, "Tests");
        }

        /// <summary>
        /// The ControlCollection indexer gives null when no control has that key, so this is null
        /// until INIT_APP_COMPONENTS has run.
        /// </summary>
        ComboBox Category { get { return (ComboBox)form.Controls["cmbCategory"]; } }

        static string[] Items(ComboBox combo)
        {
            // Compares what each combo shows: ComboBoxItem's ToString returns its text, so preset
            // items read as preset names and categories as their shown names.
            return combo.Items.Cast<object>().Select(i => i.ToString()).ToArray();
        }

        // Three presets a category, named prefix + category + 1..3; the default preset is the second.
        static PresetCollection MakePresets(string prefix, params string[] categories)
        {
            PresetCollection presets = new PresetCollection { DefaultPreset = 1 };
            foreach (string category in categories)
            {
                presets.Categories.Add(category);
                for (int i = 1; i <= 3; i++)
                    presets.Presets.Add(new Preset { Category = category, Name = prefix + category + i });
            }
            return presets;
        }

        PresetCollection Start(params string[] categories)
        {
            PresetCollection presets = MakePresets("", categories);
            extender.DoAction("INIT_APP_COMPONENTS", form, presets, null);
            return presets;
        }

        [Fact]
        public void Init_MovesPresetCombo_AndResizeRealignsCategoryCombo()
        {
            // Checked before any action, so Init alone is expected to put cmbPreset at Left 217
            // with width 325. The category combo later sits at Left 100 with width 107, so it ends
            // at 207, ten pixels before cmbPreset.
            Assert.Equal(325, cmbPreset.Width);
            Assert.Equal(217, cmbPreset.Left);
            Start("Devices");
            // Moving cmbPreset and then resizing the form must bring the category combo to the new
            // Top.
            cmbPreset.Top = 40;
            form.Width += 50;
            Assert.Equal(40, Category.Top);
        }

        [Fact]
        public void InitComponents_AddsOneCategoryCombo_ListingCategoriesInOrder()
        {
            PresetCollection presets = Start("CATEGORY_VIDEO", "Devices");
            // A second INIT_APP_COMPONENTS must not add a second cmbCategory; Find with false
            // searches only the form's own controls.
            extender.DoAction("INIT_APP_COMPONENTS", form, presets, null);
            Assert.Single(form.Controls.Find("cmbCategory", false));
            Assert.Equal(100, Category.Left);
            Assert.Equal(107, Category.Width);
            Assert.Equal(ComboBoxStyle.DropDownList, Category.DropDownStyle);
            // CATEGORY_VIDEO is expected to show as its resource text, while Devices shows as it
            // is.
            Assert.Equal(new[] { "Video", "Devices" }, Items(Category));
            Assert.Equal(0, Category.SelectedIndex);
            Assert.Equal(new[] { "CATEGORY_VIDEO1", "CATEGORY_VIDEO2", "CATEGORY_VIDEO3" }, Items(cmbPreset));
        }

        [Theory]
        [InlineData(1, 1)]
        [InlineData(5, 0)]
        public void InitComponents_RestoresStoredCategory_OrTheFirst(int stored, int selected)
        {
            props.Set(PN.LAST_CATEGORY_INDEX.ToString(), stored);
            Start("CATEGORY_VIDEO", "Devices");
            Assert.Equal(selected, Category.SelectedIndex);
        }

        [Theory]
        [InlineData(null, 1)]
        [InlineData(2, 2)]
        [InlineData(7, 0)]
        public void ChoosingCategory_StoresIt_AndSelectsStoredOrDefaultPreset(int? stored, int selected)
        {
            if (stored.HasValue)
                props.Set(PN.LAST_DEFAULT_PRESET.ToString(), stored.Value);
            Start("CATEGORY_VIDEO", "Devices");
            Category.SelectedIndex = 1;
            // The -1 default makes this fail if choosing a category stored nothing.
            Assert.Equal(1, props.Get(PN.LAST_CATEGORY_INDEX.ToString(), -1));
            Assert.Equal(new[] { "Devices1", "Devices2", "Devices3" }, Items(cmbPreset));
            Assert.IsType<ComboBoxItem<CustomListItem<CustomListItemRow>>>(cmbPreset.Items[0]);
            Assert.Equal(selected, cmbPreset.SelectedIndex);
        }

        [Fact]
        public void ItemPrepared_ListsNewPresetsOfSelectedCategory()
        {
            Start("CATEGORY_VIDEO", "Devices");
            Category.SelectedIndex = 1;
            // The "new" prefix shows that the list is rebuilt from the collection passed with
            // ITEM_PREPARED, for the category still selected.
            extender.DoAction(ACT.ITEM_PREPARED, form, MakePresets("new", "CATEGORY_VIDEO", "Devices"), null);
            Assert.Equal(new[] { "newDevices1", "newDevices2", "newDevices3" }, Items(cmbPreset));
        }

        [Fact]
        public void ItemPrepared_WithNoCategories_ListsAllPresets()
        {
            PresetCollection presets = MakePresets("", "CATEGORY_VIDEO", "Devices");
            // With no categories the preset combo is expected to list every preset, here 2 × 3 =
            // 6.
            presets.Categories.Clear();
            extender.DoAction(ACT.INIT_APP_COMPONENTS, form, presets, null);
            // Disabled by hand so the assertion shows that ITEM_PREPARED enables it again.
            cmbPreset.Enabled = false;
            extender.DoAction(ACT.ITEM_PREPARED, form, presets, null);
            Assert.Equal(6, cmbPreset.Items.Count);
            Assert.Equal(0, cmbPreset.SelectedIndex);
            Assert.True(cmbPreset.Enabled);
        }

        [Fact]
        public void Refresh_RealignsAndKeepsSelectedCategory_OrTheFirst()
        {
            PresetCollection presets = Start("CATEGORY_VIDEO", "Devices", "Other");
            Category.SelectedIndex = 2;
            cmbPreset.Top = 40;
            // REFRESH_CMD gets no presets, so the extender is expected to read the collection it
            // received at INIT; this changes that same object.
            presets.Categories.Insert(0, "CATEGORY_AUDIO");
            extender.DoAction(ACT.REFRESH_CMD, form, null, null);
            Assert.Equal(40, Category.Top);
            Assert.Equal(new[] { "Audio only", "Video", "Devices", "Other" }, Items(Category));
            // The index is kept, not the category: index 2 was Other and now names Devices.
            Assert.Equal(2, Category.SelectedIndex);
            // Leaves two categories, so index 2 is out of range and the first is selected.
            presets.Categories.RemoveAt(3);
            presets.Categories.RemoveAt(2);
            extender.DoAction(ACT.REFRESH_CMD, form, null, null);
            Assert.Equal(0, Category.SelectedIndex);
        }

        [Fact]
        public void PresetsEnabled_CategoryComboFollowsPresetCombo()
        {
            Start("Devices");
            cmbPreset.Enabled = false;
            extender.DoAction(ACT.PRESETS_ENABLED, form, null, null);
            Assert.False(Category.Enabled);
            cmbPreset.Enabled = true;
            extender.DoAction(ACT.PRESETS_ENABLED, form, null, null);
            Assert.True(Category.Enabled);
        }

        [Fact]
        public void FailingAction_IsLoggedAndReturnsNull()
        {
            // No INIT_APP_COMPONENTS has run in this test, so ITEM_PREPARED is expected to fail,
            // be logged with this prefix and return null.
            Assert.Null(extender.DoAction(ACT.ITEM_PREPARED, form, MakePresets("", "Devices"), null));
            Assert.Contains(log.Lines, line => line.StartsWith("Error while DoAction: "));
        }

        [Fact]
        public void Get_OffersNoValues()
        {
            // Both overloads of Get, by string and by PN, are expected to give null.
            Assert.Null(extender.Get("LAST_CATEGORY_INDEX"));
            Assert.Null(extender.Get(PN.LAST_CATEGORY_INDEX));
        }
    }
}
