// RentaRel.Core has no RentaRel.Core.TypeHelpers namespace, yet ComplexPropertyAdapter.cs imports it; this empty declaration lets that using compile.
namespace RentaRel.Core.TypeHelpers
{
}
