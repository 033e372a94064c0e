using System;
using ralvelin.com.conexao;
using Xunit;

namespace fentera.Tests
{
    /// <summary>
    /// The SQL Server stand-in's rules, through the data layer as the library uses it.
    /// </summary>
    public class SqlServerStandInTests
    {
        private readonly conection_i db = new conection().getconection("FENTERA");

        public SqlServerStandInTests()
        {
            // IF NOT EXISTS lets the procedure creation run again on later tests and runs without
            // failing; TESTE.ECO returns P_A times 10 as A and P_B as B.
            Banco.sql("CREATE PROCEDURE IF NOT EXISTS `TESTE.ECO`(IN P_A INT, IN P_B VARCHAR(20)) SELECT P_A * 10 AS A, P_B AS B");
        }

        private void parametros(params string[] nomes)
        {
            db.ParameterClear();
            foreach (string n in nomes)
            {
                // P_B gets the text "eco" and every other name the number 7.
                db.ParameterAdd(n, n == "P_B" ? (object)"eco" : 7);
            }
        }

        [Fact]
        public void a_procedure_binds_parameters_by_name_and_gives_its_first_value()
        {
            // Names are added in reverse of the procedure's order, so the results below only hold
            // if binding goes by name, not position.
            parametros("P_B", "P_A");
            // The first value of the first row is expected: 7 × 10 = 70.
            Assert.Equal(70, db.ExecuteProcedure("TESTE.ECO"));
            Assert.Equal("eco", db.ExecuteProcedureDT("TESTE.ECO").Rows[0]["B"]);
        }

        [Fact]
        public void an_unknown_a_missing_or_a_repeated_parameter_name_throws()
        {
            parametros("P_A", "P_B", "P_C");
            // Each message is expected to name the offending parameter with an @: the unknown P_C,
            // the missing P_B, then the repeated P_A.
            Assert.Contains("@P_C", Assert.ThrowsAny<Exception>(() => db.ExecuteProcedure("TESTE.ECO")).Message);
            parametros("P_A");
            Assert.Contains("@P_B", Assert.ThrowsAny<Exception>(() => db.ExecuteProcedure("TESTE.ECO")).Message);
            parametros("P_A", "P_A", "P_B");
            Assert.Contains("@P_A", Assert.ThrowsAny<Exception>(() => db.ExecuteProcedure("TESTE.ECO")).Message);
        }

        [Fact]
        public void a_rolled_back_transaction_leaves_no_row()
        {
            long id = Banco.novoId();
            db.ParameterClear();
            db.BeginTransaction();
            db.ExecuteQuery("INSERT INTO TB_SEG_PERMISSAO (ID_PERMISSAO, DS_PERMISSAO) VALUES (" + id + ", 'Permissão " + id + "')");
            // Inside the transaction the insert is visible on the same connection before rollback.
            Assert.Equal(1, db.ExecuteQuery("SELECT ID_PERMISSAO FROM TB_SEG_PERMISSAO WHERE ID_PERMISSAO = " + id).Rows.Count);
            db.RollbackTransaction();
            db.CloseConection();

            // The check runs through a new conection object after the rollback and close, so a
            // count of 0 shows the insert was undone.
            Assert.Equal(0, Banco.sql("SELECT ID_PERMISSAO FROM TB_SEG_PERMISSAO WHERE ID_PERMISSAO = " + id).Rows.Count);
        }
    }
}
