/*
 * Runs templates read from the test output's Templates folder against a two-line order. The tests
 * check the text produced, the error reported for an expression that does not compile, and the
 * input criteria that decide which objects a template accepts. The order builder is registered
 * before each test so the engine can wrap Order instances.
 */
using System;
using System.IO;
using Xunit;

namespace RentaRel.TemplateEngine.Tests
{
	public class TemplateTests
	{
		public TemplateTests()
		{
			// xUnit makes a new instance for each test, so this registration runs before every
			// test.
			TemplateInputComponentBuilderRegistry.Register( OrderComponentBuilder.Instance );
		}

		static Template Read( string fileName )
		{
			Template template = new Template();
			template.ReadXml( Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "Templates", fileName ) );
			return template;
		}

		static Order NewOrder()
		{
			Order order = new Order { Number = "SO-7", Customer = "Alfreds" };
			// Quantities 2 and 5, which give the total of 7 in the expected output.
			order.Lines.Add( new OrderLine { Product = "Chai", Quantity = 2 } );
			order.Lines.Add( new OrderLine { Product = "Tofu", Quantity = 5 } );
			return order;
		}

		[Fact]
		public void Run_WritesSegmentsWithExpressionValues()
		{
			Template template = Read( "Orders.eltemplate" );
			template.Variables[ "Heading" ].Value = "Sales order";
			string file = Path.GetTempFileName();
			try
			{
				using( StreamWriter writer = new StreamWriter( file ) )
				{
					template.Run( writer, NewOrder() );
				}
				// One line per order line, as number.product followed by quantity x product. The
				// total adds the quantities, 2 + 5 = 7. Windows line endings are turned into \n so
				// the comparison does not depend on the platform.
				Assert.Equal( "Sales order SO-7 for Alfreds\n" +
					"- SO-7.Chai: 2 x Chai\n" +
					"- SO-7.Tofu: 5 x Tofu\n" +
					"total: 7 EUR\n", File.ReadAllText( file ).Replace( "\r\n", "\n" ) );
			}
			finally
			{
				// Removes the temporary file even when the assertion fails.
				File.Delete( file );
			}
		}

		[Fact]
		public void Run_ExpressionThatDoesNotCompile_ReportsTitleAndXmlLine()
		{
			Template template = Read( "BadExpression.eltemplate" );

			Exception error = Assert.ThrowsAny<Exception>( () => template.Run( NewOrder() ) );

			// The message begins with the template's title and then gives the expression and the
			// XML line it came from.
			Assert.StartsWith( "Broken order template", error.Message );
			Assert.Contains( "Expression: ((Order)Input.Instance).NoSuchField" + Environment.NewLine +
				"XML template line: Customer: $((Order)Input.Instance).NoSuchField$", error.Message );
		}

		[Fact]
		public void IsValidInputComponent_AppliesInputCriteria()
		{
			Template template = Read( "Orders.eltemplate" );

			Assert.True( template.IsValidInputComponent( NewOrder() ) );
			// An order with only a number, no customer and no lines, fails the template's
			// criteria.
			Assert.False( template.IsValidInputComponent( new Order { Number = "SO-8" } ) );
			// No registered builder accepts a string.
			Assert.False( template.IsValidInputComponent( "no builder takes a string" ) );
		}
	}
}
