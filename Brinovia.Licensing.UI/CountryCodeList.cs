using System;
using System.Data;

namespace Brinovia.Licensing.UI
{
	/// <summary>
	/// Typed DataSet behind the country drop-down: one Country table of ISO 3166-1 two-letter
	/// codes and names, read from the embedded CountryCodes.xml.
	/// </summary>
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	public class CountryCodeList : DataSet
	{
		private CountryDataTable tableCountry;

		public CountryCodeList()
		{
			this.DataSetName = "CountryCodeList";
			this.tableCountry = new CountryDataTable();
			this.Tables.Add(this.tableCountry);
		}

		public CountryDataTable Country
		{
			get { return this.tableCountry; }
		}

			public class CountryDataTable : DataTable
		{
			public CountryDataTable()
				: base("Country")
			{
				this.Columns.Add("CountryCoded", typeof(string));
				this.Columns.Add("CountryName", typeof(string));
			}

			public DataRow AddCountryRow(string CountryCoded, string CountryName)
			{
				return this.Rows.Add(CountryCoded, CountryName);
			}
		}
	}
}
