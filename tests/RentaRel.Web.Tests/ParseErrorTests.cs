/*
 * Checks the parse step of `BusinessObjectBindingContext` on free-standing `BoundTextBox` controls
 * bound to a `Sample` object. Unparsable int, decimal and date texts each yield their own error
 * code and message, and the object keeps all its old values. Once every text parses, all fields
 * are written in their types.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;
using RentaRel.BusinessLayer;
using Xunit;

namespace RentaRel.Web.Tests
{
    /// <summary>
    /// The parse rules that field binding rests on: each data type reports its own parse error under the bound
    /// field, with the field's caption, on the field's own label; a form with any parse error sets nothing, one
    /// without sets every field in its type.
    /// </summary>
    public class ParseErrorTests
    {
        /// <summary>
        /// Target object that converts each written value to its property's type by reflection,
        /// with the invariant culture.
        /// </summary>
        private sealed class Sample : IValueObject
        {
            public int Count { get; set; }
            public decimal Price { get; set; }
            public DateTime Day { get; set; }
            public string Name { get; set; }
            public bool IsReadOnly { get; set; }

            public void SetPropertyValue(string propertyName, object value)
            {
                System.Reflection.PropertyInfo property = GetType().GetProperty(propertyName);
                property.SetValue(this, Convert.ChangeType(value, property.PropertyType, CultureInfo.InvariantCulture), null);
            }
        }

        [Fact]
        public void EachTypeReportsItsOwnParseErrorAndOnlyAnErrorFreeFormIsWritten()
        {
            // The date format decides the date parse: "31.12.2024" fails it, "2024-12-31" passes.
            MessageFormatter formatter = new MessageFormatter(CultureInfo.InvariantCulture) { DateFormat = "yyyy-MM-dd" };
            // Messages in the order general, integer, number, date; they show up after the field
            // name in the descriptions below.
            BusinessObjectBindingContext binding = new BusinessObjectBindingContext(formatter, new Label(), "bad value", "not an integer", "not a number", "not a date");
            BoundTextBox count = new BoundTextBox { Text = "1.5" };
            BoundTextBox price = new BoundTextBox { Text = "abc" };
            BoundTextBox day = new BoundTextBox { Text = "31.12.2024" };
            BoundTextBox name = new BoundTextBox { Text = "new" };
            binding.BindField("Count", "count", typeof(int), count);
            binding.BindField("Price", "price", typeof(decimal), price);
            binding.BindField("Day", "day", typeof(DateTime), day);
            binding.BindField("Name", "name", typeof(string), name);
            Sample sample = new Sample { Count = 1, Price = 1m, Day = new DateTime(2000, 1, 1), Name = "old" };

            // The three errors come back in binding order, each with its own code. Name's valid
            // "new" is not written because other fields failed.
            BusinessRuleCollection errors = binding.PopulateBusinessObject(sample, true);
            Assert.Equal(new[] { "WrongIntegerFormat", "WrongNumberFormat", "WrongDateFormat" }, errors.Cast<BusinessRule>().Select(r => r.ErrorCode));
            Assert.Equal(new[] { "Count - not an integer.", "Price - not a number.", "Day - not a date." }, errors.Cast<BusinessRule>().Select(r => r.Description));
            // The price control's own error label carries its description, with a trailing space.
            Assert.Equal("Price - not a number. ", ((ITextControl)price.ErrorLabel).Text);
            Assert.Equal("old", sample.Name);

            count.Text = "12";
            price.Text = "2.5";
            day.Text = "2024-12-31";
            // Every text now parses, so no errors are returned and all four values are written,
            // the string unchanged.
            Assert.Equal(0, binding.PopulateBusinessObject(sample, true).Count);
            Assert.Equal(12, sample.Count);
            Assert.Equal(2.5m, sample.Price);
            Assert.Equal(new DateTime(2024, 12, 31), sample.Day);
            Assert.Equal("new", sample.Name);
        }
    }
}
