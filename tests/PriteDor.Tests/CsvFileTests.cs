using System.Collections.Generic;
using System.Text;
using BrilaTor.Files;
using Xunit;

namespace PriteDor.Tests
{
    public class CsvFileTests
    {
        [Fact]
        public void ExportWritesHeaderAndRowsAndQuotesFieldsHoldingASeparatorOrEscape()
        {
            var csv = new CsvFile();
            csv.Headers.Add("CV");
            csv.Headers.Add("Value");
            csv.Datas.Add(new List<object> { 29, "a;b" });
            csv.Datas.Add(new List<object> { 1, "say \"hi\"\nnow" });

            string text = Encoding.UTF8.GetString(csv.Export());

            Assert.Equal("CV;Value\r\n29;\"a;b\"\r\n1;\"say \"\"hi\"\"now\"", text);
        }
    }
}
