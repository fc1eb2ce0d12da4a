using System;
using System.Data;
using RentaRel.Core;

namespace RentaRel.Generator
{
    /// <summary>
    /// Defines stored procedure parameter.
    /// </summary>
    abstract class StoredProcedureParameter : IStoredProcedureParameter
    {

        #region Constructors

        /// <summary>
        /// Initalizes a new instance.
        /// </summary>
        /// <param name="name">Parameter name.</param>
        /// <param name="ordinal">Parameter ordinal.</param>
        /// <param name="nativeDbType">Native parameter type.</param>
        /// <param name="size">Parameter size.</param>
        /// <param name="precision">Parameter precision.</param>
        /// <param name="scale">Parameter scale.</param>
        /// <param name="parDirection">Parameter direction.</param>
        public StoredProcedureParameter(string name, int ordinal, string nativeDbType,
            int size, int precision, int scale, ParameterDirection parDirection)
        {
            ParameterName = name;
            Ordinal = ordinal;
            NativeDbType = nativeDbType;
            Size = size;
            Precision = precision;
            Scale = scale;
            Direction = parDirection;
            // Input-only constructor form: the pass mode defaults to ByValue.
            PassMode = SpArgumentPassMode.ByValue;
        }

        /// <summary>
        /// Initalizes a new instance.
        /// </summary>
        /// <param name="name">Parameter name.</param>
        /// <param name="ordinal">Parameter ordinal.</param>
        /// <param name="nativeDbType">Native parameter type.</param>
        /// <param name="size">Parameter size.</param>
        /// <param name="precision">Parameter precision.</param>
        /// <param name="scale">Parameter scale.</param>
        /// <param name="parDirection">Parameter direction.</param>
        /// <param name="passMode">Argument passing mode.</param>
        public StoredProcedureParameter(string name, int ordinal, string nativeDbType,
            int size, int precision, int scale, ParameterDirection parDirection, SpArgumentPassMode passMode)
        {
            ParameterName = name;
            Ordinal = ordinal;
            NativeDbType = nativeDbType;
            Size = size;
            Precision = precision;
            Scale = scale;
            Direction = parDirection;
            PassMode = passMode;
        }

        #endregion

        #region Public Members

        /// <summary>
        /// Parameter name.
        /// </summary>
        public string ParameterName
        {
            get;
            private set;
        }

        /// <summary>
        /// Parameter ordinal.
        /// </summary>
        public int Ordinal
        {
            get;
            private set;
        }

        /// <summary>
        /// Native database type.
        /// </summary>
        public string NativeDbType
        {
            get;
            private set;
        }

        /// <summary>
        /// Parameter size (in characters).
        /// </summary>
        public int Size
        {
            get;
            private set;
        }

        /// <summary>
        /// Parameter precision.
        /// </summary>
        public int Precision
        {
            get;
            private set;
        }

        /// <summary>
        /// Parameter scale (in digits after fraction).
        /// </summary>
        public int Scale
        {
            get;
            private set;
        }

        /// <summary>
        /// Parameter direction.
        /// </summary>
        public ParameterDirection Direction
        {
            get;
            private set;
        }

        /// <summary>
        /// Argument passing mode.
        /// </summary>
        public SpArgumentPassMode PassMode
        {
            get;
            private set;
        }

        /// <summary>
        /// Type of a variable that is used to store stored procedure parameter.
        /// </summary>
        public abstract string Type
        {
            get;
        }


        /// <summary>
        /// Returns the nullable CLR type associated with this parameter.
        /// </summary>
        /// <param name="typeTemplate">Type convert template object.</param>
        public string NullableType(ITypeMapper typeTemplate)
        {
            return typeTemplate.NullableType(this.NativeDbType, this.Precision, this.Scale);
        }

        /// <summary>
        /// Returns C# expression that tests nullability.
        /// </summary>
        /// <param name="typeTemplate">Type convert template object.</param>
        /// <param name="variableToBeTested">Variable to be tested for null.</param>
        /// <returns>C# expression that tests nullability.</returns>
        public string IsNullExpression(ITypeMapper typeTemplate, string variableToBeTested)
        {
            return typeTemplate.IsNullExpression(this.NativeDbType, variableToBeTested);
        }

        /// <summary>
        /// Returns C# expression that is the text of NULL constant defined by target type.
        /// </summary>
        /// <param name="typeTemplate">Type convert template object.</param>
        public string NullValue(ITypeMapper typeTemplate)
        {
            return typeTemplate.NullValue(this.NativeDbType, this.Precision, this.Scale);
        }

        /// <summary>
        /// Returns local variable name.
        /// </summary>
        public string LocalVariableName
        {
            get
            {
                // The local variable name is derived from the parameter name each time it is read,
                // so two parameters whose names camel-case alike give the same local name.
                return NamingConventionHelper.ToCamelCase(this.ParameterName);
            }
        }

        /// <summary>
        /// Returns C# keyword for the method paramater.
        /// </summary>
        public string MethodParameterKeyword
        {
            get
            {
                // Input gives no keyword and InputOutput gives "ref "; Output, ReturnValue and any
                // other value give "out ". The trailing space lets the result go straight before
                // the type.
                if (this.Direction == ParameterDirection.Input)
                    return "";
                else if (this.Direction == ParameterDirection.InputOutput)
                    return "ref ";
                else
                    return "out ";
            }
        }

        /// <summary>
        /// Return netDirection parameter.
        /// </summary>
        public string NetDirection
        {
            get
            {
                // Returns the enum member name, for example "InputOutput", to be written into
                // generated code as ParameterDirection.InputOutput.
                return this.Direction.ToString();
            }
        }

        /// <summary>
        /// Parameter type of a data provider object.
        /// </summary>
        public abstract string DbType
        {
            get;
        }


        /// <summary>
        /// Determines whether this parameter type is a value type.
        /// </summary>
        public abstract bool IsValueType
        {
            get;
        }

        /// <summary>
        /// Returns parameter direction description.
        /// </summary>
        /// <param name="capitalize">Indicates whether the description will be capitalized.</param>
        public string GetDirectionDescription(bool capitalize)
        {
            // Starts as one space so that, for a direction outside the four cases, capitalizing
            // still has a first character to upper-case rather than failing on an empty string.
            string directionStr = " ";

            switch (this.Direction)
            {
                case ParameterDirection.Input:
                    directionStr = "input";
                    break;
                case ParameterDirection.InputOutput:
                    directionStr = "input/output";
                    break;
                case ParameterDirection.Output:
                    directionStr = "output";
                    break;
                case ParameterDirection.ReturnValue:
                    directionStr = "return value";
                    break;
            }

            if (capitalize)
                return char.ToUpper(directionStr[0]) + directionStr.Substring(1);

            return directionStr;
        }
        #endregion
    }
}
