/*
 * Adds one aggregated number, computed over a single field of a grid's data source, to the grid's
 * footer. AssignToGrid turns the footer on and hooks two grid events: ItemCreated remembers the
 * footer item, and PreRender later reads the data source. That step collects the field's non-null
 * values as long or decimal depending on ValueDataType and passes them to the subclass's aggregate
 * method. It then formats the result and adds it as literal text to the footer cell of the
 * placement column. Deferring to PreRender means the text is added once per footer item created,
 * after item creation has finished.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.ComponentModel;
using System.Collections;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
    [Serializable]
    public abstract class GridFoooterNumericAggregateBase: IBoundDataGridExtender
    {
        /// <summary>
        /// Composite format holding only the aggregate; used whenever ResultFormat is given null or
        /// empty.
        /// </summary>
        private const string defaultResultFormat = "{0}";

        private string resultFormat = defaultResultFormat;
        private string valueFieldName;
        private Type valueDataType;
        private IMessageFormatter formatter;
        private string placementColumn;

        /// <summary>
        /// Set when the footer item is created and cleared once the footer text is added, so a
        /// PreRender with no new footer item adds nothing and does not add a second copy.
        /// </summary>
        private bool createFooterControlsInPreRenderStage;
        private DataGridItem footerItem;

        public GridFoooterNumericAggregateBase(string valueFieldName, Type valueDataType)
            : this(valueFieldName, valueDataType, null, null, null)
        {
        }

        public GridFoooterNumericAggregateBase(string valueFieldName, Type valueDataType, string resultFormat)
            : this(valueFieldName, valueDataType, resultFormat, null, null)
        {
        }

        /// <summary>
        /// Every argument goes through its property setter, so an empty field name or a non-numeric
        /// type throws here and a null format becomes the default.
        /// </summary>
        public GridFoooterNumericAggregateBase(string valueFieldName, Type valueDataType, string resultFormat, IMessageFormatter formatter, string placementColumn)
        {
            this.ValueFieldName = valueFieldName;
            this.ValueDataType = valueDataType;
            this.ResultFormat = resultFormat;
            this.Formatter = formatter;
            this.PlacementColumn = placementColumn;
        }

        #region IBoundDataGridExtender Members

        public void AssignToGrid(BoundDataGrid grid)
        {
            grid.ShowFooter = true;
            grid.ItemCreated += new DataGridItemEventHandler(grid_ItemCreated);
            grid.PreRender += new EventHandler(grid_PreRender);
        }

        private void grid_ItemCreated(object sender, DataGridItemEventArgs e)
        {
            if (e.Item.ItemType == ListItemType.Footer)
            {
                this.createFooterControlsInPreRenderStage = true;
                this.footerItem = e.Item;
            }
        }

        private void grid_PreRender(object sender, EventArgs e)
        {
            if (this.createFooterControlsInPreRenderStage)
            {
                this.CreateFooterControl(footerItem, (BoundDataGrid)sender);
                this.createFooterControlsInPreRenderStage = false;
            }
        }

        /// <summary>
        /// Does nothing when the grid has no DataSource, for example when it was not bound in this
        /// request. Example: an aggregate of 1250.5 with no formatter and ResultFormat "Total: {0}"
        /// yields "Total: 1250.5". The text goes to the placement column's cell, or to the value
        /// field's own column when PlacementColumn is null or empty.
        /// </summary>
        private void CreateFooterControl(DataGridItem footerItem, BoundDataGrid grid)
        {
            bool hasDataSource = (grid.DataSource != null);
            if (!hasDataSource)
            {
                return;
            }

            IEnumerable value = GetList(grid.DataSource);
            object aggregateValue = this.ComputeAggregateValue(value);

            string strAggregateValue = (this.formatter != null) ? formatter.Format(aggregateValue) : Convert.ToString(aggregateValue);
            string s = string.Format(this.resultFormat, strAggregateValue);

            string columnForPlacement = string.IsNullOrEmpty(this.placementColumn) ? this.valueFieldName : this.placementColumn;
            TableCell cell = GetCell(grid, footerItem, columnForPlacement);
            cell.Controls.Add(new LiteralControl(s));
        }

        private object ComputeAggregateValue(IEnumerable listOfValuesForAggregation)
        {
            object _aggregate;
            // TypeUtil.IsInteger picks the path: integral types are collected as long, other
            // numeric types as decimal, so fractional values are not truncated.
            if (TypeUtil.IsInteger(this.ValueDataType))
            {
                List<long> value = GetNonNullIntegralValues(listOfValuesForAggregation, this.ValueFieldName);
                _aggregate = this.ComputeIntegralAggregate(value);
            }
            else
            {
                List<decimal> value = GetNonNullFloatingPointValue(listOfValuesForAggregation, this.ValueFieldName);
                _aggregate = this.ComputeFloatingPointAggregate(value);
            }

            return _aggregate;
        }

        /// <summary>
        /// An IEnumerable source is used as it is; otherwise an IListSource such as a DataTable
        /// supplies its list; anything else throws ArgumentException.
        /// </summary>
        private static IEnumerable GetList(object dataSource)
        {
            bool isEnumerableType = dataSource is IEnumerable;
            bool isListSourceType = (!isEnumerableType) && (dataSource is IListSource);
            if (!isEnumerableType && !isListSourceType)
            {
                throw new ArgumentException("Cannot convert or extract a list from the provided data source. Data source must implement IEnumerable or IListSource interface.", "dataSource");
            }

            IEnumerable iterateeList;
            if (isEnumerableType)
            {
                iterateeList = dataSource as IEnumerable;
            }
            else
            {
                IListSource listSource = dataSource as IListSource;
                iterateeList = listSource.GetList();
            }
            return iterateeList;
        }

        /// <summary>
        /// Reads the field from each row with DataBinder.Eval and skips null and DBNull, so the
        /// aggregate sees only rows that have a value, e.g. rows 3, null, 5 give [3, 5]. A value
        /// Convert.ToInt64 cannot convert throws.
        /// </summary>
        private static List<long> GetNonNullIntegralValues(IEnumerable dataSource, string fieldName)
        {
            List<long> result = new List<long>();
            object propertyValue;
            foreach (object row in dataSource)
            {
                propertyValue = DataBinder.Eval(row, fieldName);
                if (propertyValue != null && propertyValue != DBNull.Value)
                {
                    result.Add(Convert.ToInt64(propertyValue));
                }
            }

            return result;
        }

        private static List<decimal> GetNonNullFloatingPointValue(IEnumerable dataSource, string fieldName)
        {
            List<decimal> result = new List<decimal>();
            object propertyValue;
            foreach (object row in dataSource)
            {
                propertyValue = DataBinder.Eval(row, fieldName);
                if (propertyValue != null && propertyValue != DBNull.Value)
                {
                    result.Add(Convert.ToDecimal(propertyValue));
                }
            }

            return result;
        }

        /// <summary>
        /// The cell is taken at the column's position in grid.Columns, which relies on the footer
        /// item having one cell per column.
        /// </summary>
        private static TableCell GetCell(BoundDataGrid grid, DataGridItem row, string fieldName)
        {
            DataGridColumn column = grid.GetColumn(fieldName);
            int index = grid.Columns.IndexOf(column);
            TableCell cell = row.Cells[index];
            return cell;
        }

        #endregion

        /// <summary>
        /// Receives the List&lt;long&gt; of non-null values gathered from the data source.
        /// </summary>
        protected abstract long ComputeIntegralAggregate(IEnumerable numericValues);

        /// <summary>
        /// Receives the List&lt;decimal&gt; of non-null values gathered from the data source.
        /// </summary>
        protected abstract decimal ComputeFloatingPointAggregate(IEnumerable numericValues);

        public string ValueFieldName
        {
            get
            {
                return this.valueFieldName;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("Field name is required.");
                }
                this.valueFieldName = value;
            }
        }

        public Type ValueDataType
        {
            get
            {
                return this.valueDataType;
            }
            set
            {
                if (!TypeUtil.IsNumber(value))
                {
                    throw new ArgumentException("Only numeric data types are allowed.");
                }
                this.valueDataType = value;
            }
        }

        public string ResultFormat
        {
            get
            {
                return this.resultFormat;
            }
            set
            {
                this.resultFormat = string.IsNullOrEmpty(value) ? GridFoooterNumericAggregateBase.defaultResultFormat : value;
            }
        }

        public IMessageFormatter Formatter
        {
            get
            {
                return this.formatter;
            }
            set
            {
                this.formatter = value;
            }
        }

        public string PlacementColumn
        {
            get
            {
                return this.placementColumn;
            }
            set
            {
                this.placementColumn = value;
            }
        }
    }		
}
