/*
 * Holds an order with its lines for the test templates; TotalQuantity sums each line's Quantity
 * and gives 0 when Lines is empty.
 */
using System.Collections.Generic;

namespace RentaRel.TemplateEngine.Tests
{
	/// <summary>
	/// Plain input object of the test templates.
	/// </summary>
	public class Order
	{
		public string Number;
		public string Customer;
		public List<OrderLine> Lines = new List<OrderLine>();

		public int TotalQuantity()
		{
			int total = 0;
			foreach( OrderLine line in Lines ) total += line.Quantity;
			return total;
		}
	}

	public class OrderLine
	{
		public string Product;
		public int Quantity;
	}
}
