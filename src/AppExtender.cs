/*
 * Adds a category drop-down to a host main form and filters the form's existing preset combo box
 * by the chosen category. Init takes the form's cmbPreset and btnPaste controls, narrows and
 * shifts the preset combo, and hooks the form's resize. DoAction then handles host actions:
 * INIT_APP_COMPONENTS builds the category combo once, and later actions refill it or its presets.
 * The chosen category index is saved through the props provider on each change and read back when
 * the list is rebuilt with nothing selected. Init must run before DoAction, which uses the static
 * log and controls Init sets up.
 */
using System;
using System.Resources;
using System.Collections.Generic;
using System.Windows.Forms;
using AlnoZa.AppFxApi;
using AlnoZa.AppFxApi.Defs;
using AlnoZa.Presets;
using AlnoZa.Resources;
using AlnoZa.Utils;
using AlnoZa.Controls;

namespace AlnoZa.YTConverterAppExt
{
    public class AppExtender : IAppExtender
    {
        /// <summary>
        /// Static, so every instance shares it and the last Init call decides which writer is used.
        /// </summary>
        protected static ILogWriter Log;
        protected Form parentMainForm;
        protected IPropsCache propsCache;
        protected PropsProvider provider;
        /// <summary>
        /// Makes sure cmbCategory is created and added only once, even if INIT_APP_COMPONENTS
        /// arrives more than once.
        /// </summary>
        protected bool firstTimeModifyFormCall;

        protected ComboBox cmbCategory;
        protected ComboBox cmbPreset;
        protected Button btnPaste;

        protected PresetCollection presets;

		public AppExtender()
		{
            firstTimeModifyFormCall = true;
        }

        public virtual void Init(ILogWriter log, Form mainForm, ILocalizedFormList locMgr, IPropsCache propsCacheAndProvider, IPropMan propman, string regKey)
        {
            Log = log;
            parentMainForm = mainForm;
            propsCache = propsCacheAndProvider;
            // Same object viewed as a PropsProvider for the category-index Get and Set calls; it
            // is null when the object is of another type.
            provider = propsCacheAndProvider as PropsProvider;
            parentMainForm.SizeChanged += new System.EventHandler(parentMainForm_SizeChanged);
            InitControls();
        }

        void parentMainForm_SizeChanged(object sender, System.EventArgs e)
        {
            // cmbCategory is null until ModifyForm runs, so a resize before then does nothing; its
            // Anchor is None, so it is kept level with the preset combo here.
            if (cmbCategory != null)
                cmbCategory.Top = cmbPreset.Top;
        }

        private void InitControls()
        {
            cmbPreset = parentMainForm.Controls["cmbPreset"] as ComboBox;
            // Shrinking the combo and moving it right by 117 frees the space to its left that
            // ModifyForm gives to the category combo.
            cmbPreset.Width = 325;
            cmbPreset.Left += 117;
            btnPaste = parentMainForm.Controls["btnPaste"] as Button;
        }

        public virtual object DoAction(string action, Form form, object obj1, object obj2)
        {
            return DoAction(Helper<ACT>.StringToEnum(action), form, obj1, obj2);
        }

        public virtual object DoAction(ACT action, Form form, object obj1, object obj2)
        {
            if (Log.IsInfoEnabled)
                Log.Info("DoAction " + action + " is called");
            // Never reassigned, so both DoAction overloads always return null, even after a logged
            // exception.
            object result = null;
            try
            {
                switch (action)
                {
                    case ACT.INIT_APP_COMPONENTS:
                        presets = obj1 as PresetCollection;
                        ModifyForm();
                        break;
                    case ACT.ITEM_PREPARED:
                        presets = obj1 as PresetCollection;
                        FillPresetCombo(cmbCategory.SelectedIndex);
                        break;
                    case ACT.REFRESH_CMD:
                        cmbCategory.Top = cmbPreset.Top;
                        FillCategoryCombo();
                        break;
                    case ACT.PRESETS_ENABLED:
                        cmbCategory.Enabled = cmbPreset.Enabled;
                        break;
                }            
            }
            catch (Exception ex)
            {
                Log.Error("Error while DoAction: " + ex.Message);
            }
            return result;
        }

        protected virtual void ModifyForm()
        {
            if (firstTimeModifyFormCall)
            {
                firstTimeModifyFormCall = false;
                cmbCategory = new ComboBox();
                cmbCategory.Name = "cmbCategory";
                // Placed between the paste button and the preset combo; for example, a button with
                // Left 10 and Width 80 gives Left 105, and a preset combo at Left 300 then gives
                // Width 300 - 105 - 10 = 185.
                cmbCategory.Left = btnPaste.Left + btnPaste.Width + 15;
                cmbCategory.Top = cmbPreset.Top;
                cmbCategory.Width = cmbPreset.Left - cmbCategory.Left - 10;
                cmbCategory.Anchor = AnchorStyles.None;
                cmbCategory.DropDownStyle = ComboBoxStyle.DropDownList;
                cmbCategory.SelectedIndexChanged += new EventHandler(cmbCategory_SelectedIndexChanged);
                parentMainForm.Controls.Add(cmbCategory);
                // With no presets yet, the list stays empty until a later REFRESH_CMD fills it.
                if (presets != null)
                    FillCategoryCombo();
            }
        }

        void cmbCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saving the index lets FillCategoryCombo restore it when it rebuilds the list with
            // nothing selected.
            provider.Set(PN.LAST_CATEGORY_INDEX.ToString(), cmbCategory.SelectedIndex);
            FillPresetCombo(cmbCategory.SelectedIndex);
        }

        private void FillCategoryCombo()
        {
            int lastIndex;
            if (Log.IsTraceEnabled)
                Log.Trace("Fill category combobox");
            lastIndex = cmbCategory.SelectedIndex;
            if (cmbCategory.Items.Count > 0)
                cmbCategory.Items.Clear();
            foreach (string str in presets.Categories)
            {
                    // A category name with a resource string is shown translated; otherwise the
                    // raw name is shown.
                    string s = CommonData.ResourceManager.GetString(str);
                    cmbCategory.Items.Add(String.IsNullOrEmpty(s) ? str : s);
            }
            if (lastIndex == -1)
                lastIndex = provider.Get<Int32>(PN.LAST_CATEGORY_INDEX.ToString(), cmbCategory.SelectedIndex);
            // Clamping: with no items nothing is selected; a stored index of 3 with only 2
            // categories becomes 0. Setting SelectedIndex raises SelectedIndexChanged, which saves
            // the index and refills the presets.
            if (cmbCategory.Items.Count <= 0)
                lastIndex = -1;
            else if (lastIndex == -1 || lastIndex > cmbCategory.Items.Count - 1)
                lastIndex = 0;
            cmbCategory.SelectedIndex = lastIndex;
        }

        private void FillPresetCombo(int index)
        {
            if (Log.IsTraceEnabled)
                Log.Trace("FillPresetCombo");
            // Index -1 means no category, so all presets are listed and the first one is selected.
            if (index == -1)
            {
                SetPresetComboItems(GuiLib.CreateCustomItemsList(presets.Presets));
                if (cmbPreset.Items.Count > 0)
                    cmbPreset.SelectedIndex = 0;
                cmbPreset.Enabled = true;
                return;
            }
            // The saved default preset index is applied to the filtered list; SelectPresetIndex
            // falls back to 0 when it is out of range.
            int lastIndex = provider.Get<Int32>(PN.LAST_DEFAULT_PRESET.ToString(), presets.DefaultPreset);
            IList<Preset> list = ConstructListOfPresetsOfCategory(cmbCategory.SelectedIndex);
            SetPresetComboItems(GuiLib.CreateCustomItemsList(list));
            SelectPresetIndex(lastIndex);
        }

        public void SetPresetComboItems(IList<CustomListItem<CustomListItemRow>> items)
        {
            if (Log.IsTraceEnabled)
                Log.Trace("begin SetPresetComboItems");
            cmbPreset.Items.Clear();
            foreach (CustomListItem<CustomListItemRow> item in items)
                cmbPreset.Items.Add(new ComboBoxItem<CustomListItem<CustomListItemRow>>(item, item[0].Text));
        }

        private void SelectPresetIndex(int index)
        {
            if (Log.IsTraceEnabled)
                Log.Trace("begin SelectPresetIndex");
            if (index > -1 && index < cmbPreset.Items.Count)
                cmbPreset.SelectedIndex = index;
            else if (cmbPreset.Items.Count > 0)
                cmbPreset.SelectedIndex = 0;
        }

        private IList<Preset> ConstructListOfPresetsOfCategory(int index)
        {
            if (Log.IsTraceEnabled)
                Log.Trace("begin ConstructListOfPresetsOfCategory");
            // Out-of-range indexes fall back to the first category; Categories must be in the same
            // order as the combo items, which FillCategoryCombo keeps.
            if (index < 0 || index >= cmbCategory.Items.Count)
                index = 0;
            IList<Preset> ret = new List<Preset>();
            string cat = presets.Categories[index];
            foreach (Preset p in presets.Presets)
                if (p.Category == cat)
                    ret.Add(p);
            return ret;
        }

        #region IAppExtender Members
        
        /// <summary>
        /// Both Get overloads return null for any name.
        /// </summary>
        public object Get(string name)
        {
            return null;
        }

        public object Get(PN name)
        {
            return null;
        }
        #endregion
    }
}
