/*
 * Extends a check item with a list of predefined answers, a chosen Answer and optional free text.
 * Choosing a non-null Answer marks the item checked, which raises CheckStatusChanged when the
 * state changes, and Validate judges the item by its answer or custom text instead of its checked
 * flag.
 */
using System;
using System.Collections.Generic;

namespace RMSLib.AppData.Checklist
{
    /// <summary>
    /// Reuse the Description property as the Answer text.
    /// </summary>
    [Serializable]
    public class ChoiceCheckItem : CheckItem
    {
        List<Code> m_predefinedChoices = new List<Code>();
        Code m_answer = null;

        public ChoiceCheckItem()
        {
        }

        public ChoiceCheckItem(String id, String label)
            : base(id, label)
        {

        }

        public ChoiceCheckItem(String id, String label, List<Code> predefinedChoices)
            : base(id, label)
        {
            // A null or empty input leaves the list empty but never null, because the field is
            // created with the object.
            if (predefinedChoices != null && predefinedChoices.Count > 0)
            {
                m_predefinedChoices.AddRange(predefinedChoices);
            }
        }

        /// <summary> Displays answer options in compact style. </summary>
        public bool CompactStyle { get; set; }

        public List<Code> PredefinedChoices
        {
            get
            {
                return m_predefinedChoices;
            }
        }

        public Code Answer
        {
            get
            {
                return m_answer;
            }
            set
            {
                m_answer = value;
                // Setting Answer to null keeps IsChecked as it was; it does not uncheck the item.
                if (m_answer != null)
                {
                    this.IsChecked = true;                  
                }

            }
        }

        public bool AllowCustomText { get; set; }
        public string CustomText { get; set; }

        public override ValidationResult Validate()
        {
            var result = new ValidationResult();
            // A mandatory item passes with either an answer or non-empty CustomText, whether or
            // not AllowCustomText is set and whether or not the item is checked.
            if (IsMandatory && (Answer == null && string.IsNullOrEmpty(CustomText)))
            {
                result.Add(ValidationResultType.Error, Label, String.Format("Please check \"{0}\"", Label));
            }

            return result;
        }
    }
}
