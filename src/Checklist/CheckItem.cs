/*
 * Models one checklist entry whose checked state can be watched and validated. The IsChecked
 * setter raises CheckStatusChanged only when the value really changes, and Validate turns an
 * unchecked mandatory item into an error keyed by its Label; subclasses override Validate with
 * their own rules.
 */
using System;


namespace RMSLib.AppData.Checklist
{
    [Serializable]
    public class CheckItem
    {
        public string GroupId { get; set; }
        public string GroupType { get; set; }
        /// <summary> Panel Name </summary>
        public string GroupName { get; set; }

        public string Id { get; set; }
        public int Index { get; set; }
        public bool Enabled { get; set; }
        public bool IsMandatory { get; set; }

        public string Label { get; set; }
        public string Description { get; set; }
        
        bool m_isChecked;
        public bool IsChecked
        {
            get { return m_isChecked; }
            set
            {
                // Assigning the current value returns early, so handlers only ever see real
                // transitions.
                if (value == m_isChecked)
                {
                    return;
                }
                m_isChecked = value;

                if (CheckStatusChanged != null)
                {
                    CheckStatusChanged(this, EventArgs.Empty);
                }
            }
        }
        
        /// <summary>
        /// The event's backing field is left out of binary serialization, so subscribers are not
        /// serialized and a deserialized item starts with none.
        /// </summary>
        [field: NonSerialized]
        public event EventHandler CheckStatusChanged;

        public virtual ValidationResult Validate()
        {
            var result = new ValidationResult();
            if (IsMandatory && !IsChecked)
            {
                result.Add(ValidationResultType.Error, Label, String.Format("Please check \"{0}\"", Label));
            }

            return result;
        }

        //  Constructor  -------------------------
        public CheckItem()
        {
        }

        public CheckItem(String id, String label)
            : this(id, label, false)
        {
        }

        public CheckItem(String id, String label, bool isMandatory)
            : this()
        {
            this.Id = id;
            Label = label;
            IsMandatory = isMandatory;
            // Only the id and label constructors enable the item; the parameterless one leaves
            // Enabled false.
            Enabled = true;
        }
        public override string ToString()
        {
            return String.Format("{0}, {1}, {2}, Mandotory:{3}", this.GetType().Name, Label, Description, IsMandatory);
        }
    }
}
