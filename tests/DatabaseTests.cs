using System.Data.SqlServerCe;
using System.Windows.Forms;
using Pocket_Seller;
using Xunit;

namespace Pocket_Seller.Tests
{
	public class DatabaseTests : ProgramTest
	{
		[Fact]
		public void CreateBaseBuildsTheSchemaThatCheckDataBaseAccepts()
		{
			Assert.True(CBase.CheckDataBase());
			Assert.Equal(5, CBase.GetRecordInt("SELECT COUNT(*) FROM Vat"));
		}
	}
}
