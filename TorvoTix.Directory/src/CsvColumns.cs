/*
 * Lists the columns a CSV import or export file can hold; None is 0, so FirstName is 1 and
 * TemporaryPhone 26.
 */
namespace TorvoTix.Directory
{
	// Represents the possible columns in a CSV import/export file.
	public enum CsvColumns 
	{
		None = 0,
		FirstName,
		LastName,
		PrimaryNumber,
		EMail,
		CompanyName,
		Title,
		Address,
		City,
		State,
		PostalCode,
		Country,
		Notes,
		HomePhone,
		BusinessPhone,
		MobilePhone,
		CellularPhone,
		FaxPhone,
		DataPhone,
		CarPhone,
		LabPhone,
		ConferencePhone,
		PagerPhone,
		HomeOfficePhone,
		RemoteOfficePhone,
		BranchOfficePhone,
		TemporaryPhone,
	}
}
