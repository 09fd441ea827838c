/*
 * Collects validation messages in separate error and warning lists, each entry tied to a field
 * name. Add routes an item by its ResultType, Combine merges two results into a new one, and the
 * HasError, HasWarning and AllGood flags and the message builders all read those two lists.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;

namespace RMSLib.AppData
{
    public class ValidationResult
    {
        /// <summary>
        /// AsReadOnly wraps the live list, so a collection obtained earlier still shows items added
        /// later.
        /// </summary>
        public ReadOnlyCollection<ValidationResultItem> Errors { get { return m_errors.AsReadOnly(); } }
        public ReadOnlyCollection<ValidationResultItem> Warnings { get { return m_warnings.AsReadOnly(); } }

        /// <summary>
        /// Errors are searched before warnings and the first match is returned; no match gives
        /// null.
        /// </summary>
        public ValidationResultItem FindByFieldName(String name)
        {
            var item = m_errors.Find(e => e.FieldName == name);
            if (item != null)
            {
                return item;
            }

            return m_warnings.Find(e => e.FieldName == name);
        }
                
        /// <summary>
        /// Entries keep their order, those of a first and then those of b; neither input is
        /// changed.
        /// </summary>
        public static ValidationResult Combine(ValidationResult a, ValidationResult b)
        {
            var result = new ValidationResult();
            result.m_errors.AddRange(a.m_errors);
            result.m_errors.AddRange(b.m_errors);
            result.m_warnings.AddRange(a.m_warnings);
            result.m_warnings.AddRange(b.m_warnings);
            return result;
        }

        public ValidationResultItem Add(ValidationResultType type, String fieldName, String errMsg)
        {
            var item = new ValidationResultItem(type, fieldName, errMsg);
            return Add(item);
        }

        public ValidationResultItem Add(ValidationResultItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // An item of any other ResultType is returned to the caller but stored in neither
            // list, so it affects no flag and no message.
            switch (item.ResultType)
            {
                case ValidationResultType.Error:
                    m_errors.Add(item);
                    break;
                case ValidationResultType.Warning:
                    m_warnings.Add(item);
                    break;
                default:
                    break;
            }

            return item;
        }

        public bool HasWarning
        {
            get
            {
                return m_warnings.Count > 0;
            }
        }

        public bool HasError
        {
            get
            {
                return m_errors.Count > 0;                
            }
        }

        public bool AllGood
        {
            get
            {
                return !HasError && !HasWarning;
            }
        }

        public String GetAllErrorMessages()
        {
            if (!HasError)
            {
                return String.Empty;
            }

            var sb = new StringBuilder();
            foreach (var item in m_errors)
            {
                // Each error becomes one line of the form "* message"; a result without errors
                // gives an empty string.
                sb.AppendFormat("* {0}", item.ErrorMessage);
                sb.AppendLine();
            }
            return sb.ToString();
        }

        public String GetAllWarningMessages()
        {
            if (!HasWarning)
            {
                return String.Empty;
            }

            var sb = new StringBuilder();
            foreach (var item in m_warnings)
            {
                sb.AppendFormat("* {0}", item.ErrorMessage);
                sb.AppendLine();
            }
            return sb.ToString();
        }

        List<ValidationResultItem> m_errors = new List<ValidationResultItem>();
        List<ValidationResultItem> m_warnings = new List<ValidationResultItem>();
    }

    /// <summary>
    /// Its values are fixed by the constructor and cannot be changed afterwards.
    /// </summary>
    public class ValidationResultItem
    {
        public readonly String FieldName;
        public readonly String ErrorMessage;
        public ValidationResultType ResultType
        {
            get;
            private set;
        }
        public ValidationResultItem(ValidationResultType type, String fieldName, String errMsg)
        {
            this.ResultType = type;
            this.FieldName = fieldName;
            this.ErrorMessage = errMsg;
        }
    }
}
