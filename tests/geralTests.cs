/*
 * Checks that geral.getCEP reads a postal code's address from TB_CEP and gives null for a code
 * that is not stored.
 */
using fentera.negocio;
using Xunit;

namespace fentera.Tests
{
    public class geralTests
    {
        [Fact]
        public void getCEP_gives_the_address_of_a_known_postal_code_and_null_for_an_unknown_one()
        {
            // A new id, cut to at most eight digits and zero-padded to eight.
            string cep = (Banco.novoId() % 100000000).ToString("D8");
            Banco.sql("INSERT INTO TB_CEP (CD_CEP, DS_LOGRADOURO, DS_CIDADE, CD_UF) VALUES ('" + cep + "', 'Rua A', 'Curitiba', 'PR')");
            Assert.Equal("Curitiba", new geral().getCEP(cep).DS_CIDADE);
            Assert.Null(new geral().getCEP("99999999"));
        }
    }
}
