/*
 * Lists known company identifiers, with UNKNOWN as the default zero value.
 */
namespace LorvaTec.General.Versions
{
	public enum Company
	{
		UNKNOWN,
		PRIRALIO,
		DORDEVAN
	}
}
