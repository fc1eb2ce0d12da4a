using System;
using RentaRel.BusinessLayer;

namespace RentaRel.Web
{
	/// <summary>
	/// A ControlPropertyBinder moves data between Business Object Properties and html controls. 
	/// Control property binders provide conversion of data to a desired format and perform data edit validation.
	/// </summary>
	interface IControlPropertyBinder
	{		
        /// <summary>
        /// Returns control property value converted to a supported data type.
        /// </summary>
        /// <param name="outputDataType">Property type to convert to.</param>
        /// <param name="formatter">Property-bound formatter.</param>
        /// <param name="errorCode">Error code if such is generated during value conversion.</param>
        /// <returns>Returns null or a supported data type.</returns>
        Object GetValue(
            IBoundControl control,
            string controlPropertyName,
			System.Type outputDataType, 
            IMessageFormatter formatter,
			out ParseError errorCode);

        /// <summary>
        /// Sets control property value based on the specified intermediary value.
        /// </summary>
        /// <param name="val">Sets control property value based on this intermediary value.</param>
        /// <param name="formatter">Property-bound formatter.</param>		
        void SetValue(
            IBoundControl control,
            string controlPropertyName,
			object val, 
            IMessageFormatter formatter);

	}
}
