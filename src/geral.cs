/*
 * Supplies fixed option lists for selection controls and looks up an address by postal code. The
 * three list methods build a new WISESelect from literals on every call and never touch the
 * database. getCEP is the only member that uses the inherited DB connection: it builds a one-table
 * query and turns the result into a WISEEndereco.
 */
using System;
using System.Web;

namespace fentera.negocio
{
    [Serializable]
    public class geral : BaseNegocio, fentera.interfaces.igeral
    {
        /// <summary>
        /// Four fixed domain options whose values are the strings "1" to "4", while
        /// BaseNegocio.id_dominio is a long.
        /// </summary>
        public fentera.entity.WISESelect selectlistDominio()
        {
            fentera.entity.WISESelect retorno = new fentera.entity.WISESelect();
            retorno.Add(new fentera.entity.SelectValue() { value = "1", text = "Jaldetor" });
            retorno.Add(new fentera.entity.SelectValue() { value = "2", text = "Parceiro" });
            retorno.Add(new fentera.entity.SelectValue() { value = "3", text = "Cliente" });
            retorno.Add(new fentera.entity.SelectValue() { value = "4", text = "Loja" });
            return retorno;
        }

        /// <summary>
        /// The 26 Brazilian states and the Federal District, with the two-letter abbreviation as
        /// value and the upper-case name as text. Entries follow the order of the names, so the
        /// codes are not alphabetical (RS comes before RO).
        /// </summary>
        public fentera.entity.WISESelect selectlistUF()
        {
            fentera.entity.WISESelect retorno = new fentera.entity.WISESelect();
            retorno.Add(new fentera.entity.SelectValue() { value = "AC", text = "ACRE" });
            retorno.Add(new fentera.entity.SelectValue() { value = "AL", text = "ALAGOAS" });
            retorno.Add(new fentera.entity.SelectValue() { value = "AP", text = "AMAPÁ" });
            retorno.Add(new fentera.entity.SelectValue() { value = "AM", text = "AMAZONAS" });
            retorno.Add(new fentera.entity.SelectValue() { value = "BA", text = "BAHIA" });
            retorno.Add(new fentera.entity.SelectValue() { value = "CE", text = "CEARÁ" });
            retorno.Add(new fentera.entity.SelectValue() { value = "DF", text = "DISTRITO FEDERAL" });
            retorno.Add(new fentera.entity.SelectValue() { value = "ES", text = "ESPÍRITO SANTO" });
            retorno.Add(new fentera.entity.SelectValue() { value = "GO", text = "GOIÁS" });
            retorno.Add(new fentera.entity.SelectValue() { value = "MA", text = "MARANHÃO" });
            retorno.Add(new fentera.entity.SelectValue() { value = "MT", text = "MATO GROSSO" });
            retorno.Add(new fentera.entity.SelectValue() { value = "MS", text = "MATO GROSSO DO SUL" });
            retorno.Add(new fentera.entity.SelectValue() { value = "MG", text = "MINAS GERAIS" });
            retorno.Add(new fentera.entity.SelectValue() { value = "PA", text = "PARÁ" });
            retorno.Add(new fentera.entity.SelectValue() { value = "PB", text = "PARAÍBA" });
            retorno.Add(new fentera.entity.SelectValue() { value = "PR", text = "PARANÁ" });
            retorno.Add(new fentera.entity.SelectValue() { value = "PE", text = "PERNAMBUCO" });
            retorno.Add(new fentera.entity.SelectValue() { value = "PI", text = "PIAUÍ" });
            retorno.Add(new fentera.entity.SelectValue() { value = "RJ", text = "RIO DE JANEIRO" });
            retorno.Add(new fentera.entity.SelectValue() { value = "RN", text = "RIO GRANDE DO NORTE" });
            retorno.Add(new fentera.entity.SelectValue() { value = "RS", text = "RIO GRANDE DO SUL" });
            retorno.Add(new fentera.entity.SelectValue() { value = "RO", text = "RONDÔNIA" });
            retorno.Add(new fentera.entity.SelectValue() { value = "RR", text = "RORAIMA" });
            retorno.Add(new fentera.entity.SelectValue() { value = "SC", text = "SANTA CATARINA" });
            retorno.Add(new fentera.entity.SelectValue() { value = "SP", text = "SÃO PAULO" });
            retorno.Add(new fentera.entity.SelectValue() { value = "SE", text = "SERGIPE" });
            retorno.Add(new fentera.entity.SelectValue() { value = "TO", text = "TOCANTINS" });
            return retorno;
        }

        /// <summary>
        /// F and J tell a natural person (Física) from a legal entity (Jurídica).
        /// </summary>
        public fentera.entity.WISESelect selectlistTipoPessoa()
        {
            fentera.entity.WISESelect retorno = new fentera.entity.WISESelect();
            retorno.Add(new fentera.entity.SelectValue() { value = "F", text = "Física" });
            retorno.Add(new fentera.entity.SelectValue() { value = "J", text = "Jurídica" });
            return retorno;
        }

        /// <summary>
        /// Clears parameters left on the shared connection first, since DB keeps them between
        /// calls. The parameter is named after the table-qualified column and paired with the
        /// CD_CEP filter below. The query goes through DB.ExecuteQuery directly, not a BaseNegocio
        /// wrapper, so no transaction is opened and CloseConection is not called here.
        /// </summary>
        public fentera.entity.WISEEndereco getCEP(string cd_cep)
        {
            DB.ParameterClear();
            ralvelin.com.conexao.dbquery query = new ralvelin.com.conexao.dbquery();
            query.TabelaAdd("TB_CEP");
            query.Campo_Add("CD_CEP");
            query.Campo_Add("DS_LOGRADOURO");
            query.Campo_Add("DS_BAIRRO");
            query.Campo_Add("DS_CIDADE");
            query.Campo_Add("CD_UF");
            DB.ParameterAdd("TB_CEP.CD_CEP", cd_cep);
            query.filtroAdd("CD_CEP", ralvelin.com.conexao.dbquery.tipoFiltro.IGUAL);
            // The code is used exactly as received; no digits or separators are normalised before
            // the lookup.
            return fentera.entity.WISEEndereco.Create(DB.ExecuteQuery(query));
        }
    }
}
