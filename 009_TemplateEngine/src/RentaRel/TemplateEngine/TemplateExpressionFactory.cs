/*
 * Indexes a compiled expression assembly by binding each TemplateExpressionBase subclass's static
 * NewTemplateExpression method to a delegate keyed by type name. NewTemplateExpression rebuilds
 * that name from the expression text with TemplateCompiler.CreateUniqueClassName and calls the
 * delegate to get a new instance.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

namespace RentaRel.TemplateEngine
{
	internal sealed class TemplateExpressionFactory
	{
		public TemplateExpressionFactory( Assembly compiledTemplate )
		{
			Type[] types = compiledTemplate.GetTypes();
			foreach( Type type in types ) 
			{
				if ( type.IsSubclassOf( typeof( TemplateExpressionBase ) ) )
				{
					MethodInfo init = type.GetMethod( "NewTemplateExpression" );
					Delegates.Function<ITemplateExpression> initializer = (Delegates.Function<ITemplateExpression>)Delegate.CreateDelegate( 
						typeof( Delegates.Function<ITemplateExpression> ), init );
					initializers.Add( type.Name, initializer );
				}
			}
		}
		
		public ITemplateExpression NewTemplateExpression( string expressionSource )
		{
			string key = TemplateCompiler.CreateUniqueClassName( expressionSource );
			// Throws KeyNotFoundException when the expression was not compiled into this assembly.
			Delegates.Function<ITemplateExpression> initializer = initializers[ key ];
			return initializer();
		}
		
		Dictionary<string,Delegates.Function<ITemplateExpression>> initializers = new 
			Dictionary<string,Delegates.Function<ITemplateExpression>>();
	}
}
