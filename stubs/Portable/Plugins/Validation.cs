// Stand-in for MvvmCross's Validation plugin: [Required] checks on a subject's public properties, the error
// collection, and the toast service interface the app implements to show messages and errors.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.Plugin.Validation
{
    [AttributeUsage(AttributeTargets.Property)]
    public class RequiredAttribute : Attribute
    {
        public RequiredAttribute(string message)
        {
            Message = message;
        }

        public string Message { get; }
        public string[] Groups { get; set; }
    }

    public class ErrorInfo
    {
        public ErrorInfo(string propertyName, string message)
        {
            PropertyName = propertyName;
            Message = message;
        }

        public string PropertyName { get; }
        public string Message { get; }
    }

    public interface IErrorCollection : IEnumerable<ErrorInfo>
    {
        bool IsValid { get; }
        int Count { get; }
        string Format();
    }

    public class ErrorCollection : List<ErrorInfo>, IErrorCollection
    {
        public bool IsValid => Count == 0;

        public string Format() => string.Join(Environment.NewLine, this.Select(e => e.Message));
    }

    public interface IValidator
    {
        IErrorCollection Validate(object subject, string group = null);
    }

    // A required property is missing when null or a blank string; without a group every rule applies.
    public class Validator : IValidator
    {
        public IErrorCollection Validate(object subject, string group = null)
        {
            var errors = new ErrorCollection();
            foreach (var property in subject.GetType().GetProperties())
            {
                foreach (RequiredAttribute rule in property.GetCustomAttributes(typeof(RequiredAttribute), true))
                {
                    if (group != null && (rule.Groups == null || !rule.Groups.Contains(group)))
                        continue;
                    var value = property.GetValue(subject);
                    if (value == null || (value is string text && string.IsNullOrWhiteSpace(text)))
                        errors.Add(new ErrorInfo(property.Name, rule.Message));
                }
            }
            return errors;
        }
    }

    public interface IMvxToastService
    {
        void DisplayMessage(string message);
        void DisplayError(string message);
        void DisplayErrors(IErrorCollection errors);
        void DisplayErrors(List<KeyValuePair<string, string>> errors);
    }
}
