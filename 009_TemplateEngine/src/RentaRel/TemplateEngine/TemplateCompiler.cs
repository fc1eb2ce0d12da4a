/*
 * Turns the C# expressions embedded in a template into one in-memory compiled assembly.
 * Expressions come from the input criteria, the component variable definitions and the text
 * between '$' pairs in segment bodies. Each distinct expression becomes a sealed
 * TemplateExpressionBase subclass whose Eval returns the value converted to a string. The source
 * is compiled through a CodeDom provider, or reused from a cache keyed by the full source text,
 * and is then wrapped in a TemplateExpressionFactory. Line ranges recorded for each class let
 * compiler errors be reported against their expression and XML line.
 */
using System;
using System.Text;
using System.CodeDom.Compiler;
using System.Reflection;
using System.Collections.Generic;
using System.IO;
using System.Globalization;

namespace RentaRel.TemplateEngine
{
	internal static class TemplateCompiler 
	{
		#region Public methods

		/// <summary>
		/// Entry point: it generates the source, compiles it or fetches it from the cache, and
		/// indexes the assembly's expression classes by name. Compilation errors reach the caller
		/// as the exception thrown by CompileAssembly.
		/// </summary>
		public static TemplateExpressionFactory CompileExpressions( Template template )
		{
			TemplateCompilation compilation = GenerateAssemblySourceCode( template );
			Assembly asm = CompileAssembly( template, compilation );
			TemplateExpressionFactory factory = new TemplateExpressionFactory( asm );
			return factory;
		}
		#endregion

		#region Private methods

		/// <summary>
		/// Returns expressions in first-seen order with no repeats: the input criteria first, then
		/// each non-empty UsedForBooleanExpression, then the segment body expressions in segment
		/// order.
		/// </summary>
		static List<string> GetAllDistinctExpressions( Template template )
		{
			List<string> allExpressions = new List<string>();
			// Input collection criteria expressions.
			if ( template.InputComponentCriteria!=null && !String.IsNullOrEmpty( template.InputComponentCriteria.BooleanExpression ) ) 
			{
				allExpressions.Add( template.InputComponentCriteria.BooleanExpression );
			}
			// Extended variable expressions.
			foreach( TemplateComponentVariableDefinition defExtVar in template.ComponentVariableDefinitions )
			{
				if ( String.IsNullOrEmpty( defExtVar.UsedForBooleanExpression ) ) continue;
				if ( !allExpressions.Contains( defExtVar.UsedForBooleanExpression ) )
				{
					allExpressions.Add( defExtVar.UsedForBooleanExpression );
				}
			}
			// Segment body expressions.
			foreach( TemplateSegment segment in template.Segments )
			{
				List<string> expressions = GetAllExpressionsFromSegmentBody( segment.Body );
				foreach( string expression in expressions )
				{
					if ( !allExpressions.Contains( expression ) )
					{
						allExpressions.Add( expression );
					}
				}
			}
			return allExpressions;
		}

		/// <summary>
		/// Collects the text between each pair of '$' characters; for example, "Hi $Name$ and
		/// $a+b$!" gives "Name" and "a+b". A '$' with no closing partner is dropped at the end of
		/// the loop, and text outside pairs is ignored.
		/// </summary>
		private static List<string> GetAllExpressionsFromSegmentBody( string segmentBody )
		{
			List<string> result = new List<string>();

			StringBuilder currExpressionSource = null;
			foreach( char token in segmentBody )
			{
				bool isExpressionStart;
				bool isBuildingExpression;
				bool isExpressionEnd;
				DetermineExpressionParserState( currExpressionSource, token, 
					out isExpressionStart, out isBuildingExpression, out isExpressionEnd );

				if ( isExpressionStart )
				{
					currExpressionSource = new	StringBuilder();
				}
				else if ( isBuildingExpression )
				{
					currExpressionSource.Append( token );
				}
				else if ( isExpressionEnd )
				{
					result.Add( currExpressionSource.ToString() );
					currExpressionSource = null;
				}
			}
			return result;
		}

		/// <summary>
		/// A '$' opens an expression when none is being built and closes it otherwise. Any other
		/// character belongs to an expression only while one is open. At most one flag is set, and
		/// all three are false for literal text.
		/// </summary>
		private static void DetermineExpressionParserState( StringBuilder currExpressionSource, 
			char token, out bool isExpressionStart, out bool isBuildingExpression, out bool isExpressionEnd )
		{
			bool isDollarToken = token == '$';
			
			isExpressionStart = false;
			isBuildingExpression = false;
			isExpressionEnd = false;
			
			if ( isDollarToken ) 
			{
				if ( currExpressionSource==null ) 
				{
					isExpressionStart = true;
				}
				else
				{
					isExpressionEnd = true;
				}
			}
			else 
			{
				if ( currExpressionSource!=null ) 
				{
					isBuildingExpression = true;
				}
			}
		}

		/// <summary>
		/// Builds one compilation unit made of the using directives, the namespace and one class
		/// per distinct expression, recording where each class sits in the source.
		/// </summary>
		private static TemplateCompilation GenerateAssemblySourceCode( Template template )
		{
			List<string> allExpressions = GetAllDistinctExpressions( template );
			
			TemplateCompilation compilation = new TemplateCompilation();
			
			StringBuilder asmSource = new StringBuilder();
			GenerateUsingDirectives( template, asmSource );

			asmSource.AppendLine( NamespaceDeclaration );
			asmSource.AppendLine( " {" );

			List<string> generatedClassNames = new List<string>();
			int currClassLine = TextUtil.CountLines( asmSource.ToString() ) + 1;
			
			foreach( string expression in allExpressions )
			{
				string className = CreateUniqueClassName( expression );
				
				if ( !generatedClassNames.Contains( className ) )
				{
					string classSource = GenerateExpressionClassSource( className, expression );
					asmSource.AppendLine( classSource );
								
					ExpressionCompilationItem item = new ExpressionCompilationItem();
					int classSourceLines = TextUtil.CountLines( classSource );
				
					item.ClassFirstLineInSourceFile = currClassLine;
					item.ClassLastLineInSourceFile = currClassLine + classSourceLines;
					item.Expression = expression;
					item.XmlLine = template.XmlLines.GetLineWithText( expression );
				
					compilation.Expressions.Add( item );
				
					currClassLine = item.ClassLastLineInSourceFile + 1;
				}
			}
			
			asmSource.AppendLine( " }" );
							
			compilation.SourceCode = asmSource.ToString();
			
			return compilation;
		}

		/// <summary>
		/// Emits "using System;" unless "System" is listed exactly, then one directive per template
		/// namespace, followed by a blank line when any namespace was listed.
		/// </summary>
		private static void GenerateUsingDirectives( Template template, StringBuilder asmSource )
		{
			bool sysNamespaceDeclared = ArrayUtil.Exists( template.Namespaces, 
				delegate( string ns ) { return ns=="System"; } );
			if ( !sysNamespaceDeclared ) 
			{
				asmSource.AppendLine( "using System;" );
			}
		    
			foreach( string nsName in template.Namespaces )
			{
				asmSource.AppendFormat( "using {0};", nsName ); 
				asmSource.AppendLine();
			}
		    
			if ( template.Namespaces.Length>0 ) 
			{
				asmSource.AppendLine();
			}
		}
		
		/// <summary>
		/// Derives the class name from the expression's hash code, writing a negative hash as
		/// "Tex_" plus its absolute value so the name has no minus sign; for example, -123 gives
		/// "Tex_123" and 456 gives "Tex456". TemplateExpressionFactory recomputes this name from
		/// the same text to find the class, so both sides depend on getting the same hash.
		/// </summary>
		public static string CreateUniqueClassName( string expression )
		{
			int hashCode = expression.GetHashCode();
			string className;
			
			if ( hashCode<0 )
			{
				className = String.Format( CultureInfo.InvariantCulture,
					"Tex_{0}", Math.Abs( hashCode ) );
			}
			else 
			{
				className = String.Format( CultureInfo.InvariantCulture,
					"Tex{0}", hashCode );
			}

			return className;
		}

		/// <summary>
		/// Class body template: "###" is replaced by the expression text, pasted verbatim as C#,
		/// and "~~~" is replaced by the class name. Eval converts the expression's value with
		/// Convert.ToString. The static NewTemplateExpression is the method the factory binds in
		/// order to create instances.
		/// </summary>
		private readonly static string ClassBodyFormat = "   {" + Environment.NewLine +
			"      public override string Eval()" + Environment.NewLine +
			"      {     " + Environment.NewLine + 
			"          return System.Convert.ToString(###);" + Environment.NewLine + 
			"      }" + Environment.NewLine + 
			System.Environment.NewLine +
			"      public static RentaRel.TemplateEngine.ITemplateExpression NewTemplateExpression()" + Environment.NewLine + 
			"      {     " + Environment.NewLine + 
			"          return new ~~~();" + Environment.NewLine + 
			"      }" + Environment.NewLine + 
			
			"   }" + Environment.NewLine;
		
		private static string GenerateExpressionClassSource( string className, string expression )
		{
			string classBody = ClassBodyFormat.Replace( "###", expression );
			classBody = classBody.Replace( "~~~", className );
			
			string source = "  " + String.Format( CultureInfo.InvariantCulture, ClassDeclarationFormat, className ) + 
				Environment.NewLine + 
				classBody;
			
			return source;
		}
		
		/// <summary>
		/// Compiles the source in memory, referencing the template's assemblies plus the two engine
		/// assemblies when they are not already listed under exactly that name. Identical source
		/// text reuses a cached assembly. On errors it throws an exception carrying the template
		/// title and a description of each failure.
		/// </summary>
		private static Assembly CompileAssembly( Template template, TemplateCompilation compilation )
		{
		    string sourceCode = compilation.SourceCode;
			
			Assembly asm = TemplateExpressionAssemblyCache.GetAssembly( sourceCode );
			if ( asm!=null ) return asm;
			
		    CompilerParameters compilerPars = new CompilerParameters();
		    compilerPars.GenerateInMemory = true;
		    
			foreach( string refAsmName in template.ReferencedAssemblies )
			{
				compilerPars.ReferencedAssemblies.Add( refAsmName );
			}
			if ( !compilerPars.ReferencedAssemblies.Contains( "RentaRel.TemplateEngine.dll" ) )
			{
				compilerPars.ReferencedAssemblies.Add( "RentaRel.TemplateEngine.dll" );
			}
			if ( !compilerPars.ReferencedAssemblies.Contains( "RentaRel.Core.dll" ) )
			{
				compilerPars.ReferencedAssemblies.Add( "RentaRel.Core.dll" );
			}
		    
		    // Referenced assemblies such as RentaRel.TemplateEngine.dll are given by bare file
		    // name, so the compiler is run with the executable's directory as current directory.
		    // The previous directory is restored only on a successful return from the compile
		    // call.
		    string currDirectory = Directory.GetCurrentDirectory();
		    Directory.SetCurrentDirectory( IoUtil.GetExecutableDirectory() );
		    // The provider comes from the template's CodeDomProvider settings or, when those are
		    // null, from the default settings.
		    CodeDomProvider compiler = CreateCompiler( template.CodeDomProvider ?? CodeDomProviderInfo.DefaultCompiler );
		    CompilerResults compilationResults = compiler.CompileAssemblyFromSource( compilerPars,
			    sourceCode );
		    Directory.SetCurrentDirectory( currDirectory );

		    if ( compilationResults.Errors.HasErrors )
			{
				SetCompilerErrors( compilation, compilationResults.Errors );
				string compilationErrors = compilation.GetCompilationErrorsDescription();
				throw new Exception( template.Header.Title + Environment.NewLine + compilationErrors );
			}

			// The assembly is cached only after a successful compile, so a failing source is
			// compiled again on the next call.
			TemplateExpressionAssemblyCache.SetAssembly( sourceCode, compilationResults.CompiledAssembly );
			return compilationResults.CompiledAssembly;
		}
		
		/// <summary>
		/// Instantiates the provider class named in the settings through ReflectionUtil, passing a
		/// dictionary holding the "CompilerVersion" option as the only constructor argument.
		/// </summary>
		private static CodeDomProvider CreateCompiler( CodeDomProviderInfo settings )
		{
			Dictionary<string,string> provProp = new Dictionary<string,string>();
			provProp[ "CompilerVersion" ] = settings.CompilerVersion;
			
			CodeDomProvider prov = (CodeDomProvider)ReflectionUtil.CreateInstance( settings.AssemblyString, 
				settings.ClassName, new object[] { provProp } );
			return prov;
		}
		
		/// <summary>
		/// Attaches each error to the expression whose class line range contains the error line.
		/// Errors outside every class, such as in the using directives, are gathered in
		/// OtherCompilationErrors. An expression with several errors keeps only the last one.
		/// </summary>
		private static void SetCompilerErrors( TemplateCompilation compilation, CompilerErrorCollection errors )
		{
			StringBuilder otherErrors = new StringBuilder();
			foreach( CompilerError error in errors )
			{
				ExpressionCompilationItem item = compilation.GetItemByClassLineNumber( error.Line );
				if ( item!=null ) 
				{
					item.CompilationError = GetErrorText( error );
				}
				else 
				{
					otherErrors.AppendLine( GetErrorText( error ) );
				}
			}

			compilation.OtherCompilationErrors = otherErrors.ToString();
		}
		
		private static string GetErrorText( CompilerError error )
		{
			return error.ErrorText;
		}
		
		#endregion

		private sealed class TemplateCompilation
		{
			static readonly string ItemErrorFormat = "Expression: {0}" + Environment.NewLine +
				"XML template line: {1}" + Environment.NewLine + 
				"Error: {2}" + Environment.NewLine + 
				Environment.NewLine;
			
			#region Public interface

			public TemplateCompilation()
			{
				Expressions = new List<ExpressionCompilationItem>();
			}
			
			public List<ExpressionCompilationItem> Expressions { get; set; }
			public string SourceCode { get; set; }
			public string OtherCompilationErrors { get; set; }
			
			/// <summary>
			/// Uses an inclusive range check and returns the first item that contains the line, or
			/// null for a line outside every class.
			/// </summary>
			public ExpressionCompilationItem GetItemByClassLineNumber( int classLineNumber )
			{
				foreach( ExpressionCompilationItem item in this.Expressions )
				{
					if ( classLineNumber>=item.ClassFirstLineInSourceFile && 
						classLineNumber<=item.ClassLastLineInSourceFile ) 
					{
						return item;
					}
				}
				return null;
			}
			
			/// <summary>
			/// Other errors come first, then one block per failed expression with the trimmed
			/// expression, XML line and error text. Expressions without errors are skipped.
			/// </summary>
			public string GetCompilationErrorsDescription()
			{
				StringBuilder sb = new StringBuilder();
				
				if ( !String.IsNullOrEmpty( OtherCompilationErrors ) ) 
				{
					sb.AppendLine( OtherCompilationErrors );
				}
				
				foreach( ExpressionCompilationItem item in this.Expressions )
				{
					if ( String.IsNullOrEmpty( item.CompilationError ) ) continue;
					
					sb.AppendFormat( ItemErrorFormat, 
						TextUtil.Trim( item.Expression ),
						TextUtil.Trim( item.XmlLine ), 
						TextUtil.Trim( item.CompilationError ) );
				}
				
				return sb.ToString();
			}
			#endregion
		}

		private sealed class ExpressionCompilationItem 
		{
			public string Expression { get; set; }
			public int ClassFirstLineInSourceFile { get; set; }
			public int ClassLastLineInSourceFile { get; set; }
			public string XmlLine { get; set; }
			public string CompilationError { get; set; }
		}

		const string NamespaceDeclaration = " namespace RentaRel.TemporaryObjects";
		const string ClassDeclarationFormat = " public sealed class {0} : RentaRel.TemplateEngine.TemplateExpressionBase";
	}
}
