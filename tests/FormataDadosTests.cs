/*
 * Checks the FormataDados helpers in memory: reading day/month/year text, typed reads from DataRow
 * columns where DBNull turns into null, and keeping the digits of a punctuated document number.
 */
using System;
using System.Data;
using fentera.comum;
using Xunit;

namespace fentera.Tests
{
    public class FormataDadosTests
    {
        [Fact]
        public void getDate_reads_day_month_year_and_gives_null_for_other_text()
        {
            // Day 29 is only a valid day in the first position, so this parse shows the text is
            // read day first; the ISO-style text and null are both expected to give null rather
            // than throw.
            Assert.Equal(new DateTime(2024, 2, 29), FormataDados.getDate("29/02/2024"));
            Assert.Null(FormataDados.getDate("2024-02-29"));
            Assert.Null(FormataDados.getDate(null));
        }

        [Fact]
        public void row_readers_give_typed_values_and_null_for_DBNull()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("N", typeof(int));
            dt.Columns.Add("D", typeof(DateTime));
            dt.Columns.Add("S", typeof(string));
            dt.Columns.Add("V", typeof(decimal));
            // Row 0 has a value in each column and row 1 is all DBNull, so each reader is tried on
            // both its value path and its null path.
            dt.Rows.Add(7, new DateTime(2024, 3, 5), "x", 8.5m);
            dt.Rows.Add(DBNull.Value, DBNull.Value, DBNull.Value, DBNull.Value);

            Assert.Equal(7L, FormataDados.getDBInt64(dt.Rows[0], "N"));
            // Dates come back as dd/MM/yyyy with zero padding: 5 March 2024 gives "05/03/2024".
            Assert.Equal("05/03/2024", FormataDados.getDBDateString(dt.Rows[0], "D"));
            Assert.Equal("x", FormataDados.getDBString(dt.Rows[0], "S"));
            // The decimal 8.5m in the column is expected back as the double 8.5.
            Assert.Equal(8.5, FormataDados.getDBDouble(dt.Rows[0], "V"));
            Assert.Null(FormataDados.getDBInt64(dt.Rows[1], "N"));
            Assert.Null(FormataDados.getDBDate(dt.Rows[1], "D"));
            Assert.Null(FormataDados.getDBString(dt.Rows[1], "S"));
            Assert.Null(FormataDados.getDBDouble(dt.Rows[1], "V"));
        }

        [Fact]
        public void getCnpjCpf_keeps_the_digits()
        {
            // Dots and the dash are dropped and the remaining eleven digits read as a long; empty
            // text is expected to give null.
            Assert.Equal(12345678901L, FormataDados.getCnpjCpf("123.456.789-01"));
            Assert.Null(FormataDados.getCnpjCpf(""));
        }
    }
}
