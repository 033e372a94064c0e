/*
 * Reads and writes blog posts stored in TB_BLOG. The public listar overloads all go through
 * _query_, which clears DB's parameters, builds a dbquery selecting the post columns, adds
 * optional filters, a sort and a page window, and runs it. The results are mapped with
 * tb_blog.Create or CreateList. salvar chooses an insert or an update stored procedure by whether
 * ID_BLOG is set, and both send the inherited id_passaporte with the post fields. listar_blogs
 * works apart from the others: it calls a procedure and returns its DataTable unmapped.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.RegularExpressions;
using ralvelin.com.conexao;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    public class blog : BaseNegocio, iblog
    {
        /// <summary>
        /// Filters on the given ID by passing a tb_blog that carries only ID_BLOG, with default
        /// sort and no paging, and builds the entity from the resulting table.
        /// </summary>
        public tb_blog listar(long ID)
        {
            return tb_blog.Create(_query_(null, null, new tb_blog() { ID_BLOG = ID }));
        }

        /// <summary>
        /// When paging, the counters are read from the PRIMEIRO, ULTIMO, QUANTIDADE and TOTAL
        /// columns of the first row. Without paging they come from the row count: for example, 7
        /// rows give primeiro 1 and ultimo, quantidade and total of 7. No rows give all zeros.
        /// </summary>
        public WISELista<tb_blog> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_blog blog = null)
        {
            WISELista<tb_blog> listauniversidade = new WISELista<tb_blog>();
            DataTable dt = _query_(pag, filtro, blog);
            listauniversidade.list = tb_blog.CreateList(dt);
            listauniversidade.paginacao = new WISEPaginacao();
            if (dt.Rows.Count > 0)
            {
                if (pag != null)
                {
                    listauniversidade.paginacao.primeiro = Convert.ToInt32(dt.Rows[0]["PRIMEIRO"]);
                    listauniversidade.paginacao.ultimo = Convert.ToInt32(dt.Rows[0]["ULTIMO"]);
                    listauniversidade.paginacao.quantidade = Convert.ToInt32(dt.Rows[0]["QUANTIDADE"]);
                    listauniversidade.paginacao.total = Convert.ToInt32(dt.Rows[0]["TOTAL"]);
                }
                else
                {
                    listauniversidade.paginacao.primeiro = 1;
                    listauniversidade.paginacao.ultimo = dt.Rows.Count;
                    listauniversidade.paginacao.quantidade = listauniversidade.paginacao.ultimo;
                    listauniversidade.paginacao.total = listauniversidade.paginacao.ultimo;
                }
            }
            else
            {
                listauniversidade.paginacao.quantidade = listauniversidade.paginacao.total = listauniversidade.paginacao.ultimo = listauniversidade.paginacao.primeiro = 0;
            }


            return listauniversidade;
        }

        /// <summary>
        /// Posts whose DH_ALT is on or after DH_REF, with no paging and the default newest-ID-first
        /// order.
        /// </summary>
        public List<tb_blog> listar(DateTime DH_REF)
        {
            return tb_blog.CreateList(_query_(null, null,null,DH_REF));
        }

        /// <summary>
        /// A null ID_BLOG means a new post. The returned long is whatever the chosen procedure
        /// gives back.
        /// </summary>
        public long salvar(tb_blog blog)
        {
            if (!blog.ID_BLOG.HasValue)
            {
                return _insert(blog);
            }
            return _update(blog);
        }

        #region querys
        /// <summary>
        /// DB holds parameters across calls, so they are cleared before this query adds its own,
        /// each next to the filtroAdd for the same column. When blog is given, ID_BLOG is always
        /// filtered by equality, but FL_ATIVO is filtered only when it has a value.
        /// </summary>
        private DataTable _query_(WISEPaginacao pag, WISEFiltro filtro, tb_blog blog = null, DateTime? DH_REF=null)
        {
            DB.ParameterClear();
            dbquery query = new dbquery();
            query.TabelaAdd("TB_BLOG");
            query.Campo_Add("ID_BLOG");

            query.Campo_Add("FL_ATIVO");

            query.Campo_Add("DS_TITULO");
            query.Campo_Add("DS_TITULO_EN");

            query.Campo_Add("DS_DESCR");
            query.Campo_Add("DS_DESCR_EN");

            query.Campo_Add("DS_CONTENT");
            query.Campo_Add("DS_CONTENT_EN");

            query.Campo_Add("QT_COMMENTS");
            query.Campo_Add("QT_LIKES");

            query.Campo_Add("DS_THUMBNAIL");
            query.Campo_Add("DS_FULLIMAGE");

            query.Campo_Add("DH_ALT");
            query.Campo_Add("ID_USU_ALT");
            if (DH_REF.HasValue)
            {
                DB.ParameterAdd("TB_BLOG.DH_ALT", DH_REF);
                query.filtroAdd("DH_ALT", dbquery.tipoFiltro.maiorouigual);
            }

            if (blog != null)
            {

                DB.ParameterAdd("TB_BLOG.ID_BLOG", blog.ID_BLOG);
                query.filtroAdd("ID_BLOG", dbquery.tipoFiltro.igual);

                if (blog.FL_ATIVO.HasValue)
                {
                    DB.ParameterAdd("TB_BLOG.FL_ATIVO", blog.FL_ATIVO);
                    query.filtroAdd("FL_ATIVO", dbquery.tipoFiltro.igual);
                }
            }


            

            // The text reaches Ordenacao_Add only after _ordenacao_valida accepts it. Null, empty
            // or rejected text sorts by TB_BLOG.ID_BLOG descending.
            if (filtro != null && filtro.ordenacao != null && filtro.ordenacao != "" && _ordenacao_valida(filtro.ordenacao))
            {
                string[] ord = filtro.ordenacao.Split(' ');
                query.Ordenacao_Add(ord[0], ord[1]);
            }
            else
            {
                query.Ordenacao_Add("TB_BLOG.ID_BLOG", "desc");
            }

            if (pag != null)
            {
                query.paginacao = true;
                // Only negative starts are moved to 1, and zero passes unchanged; the caller's pag
                // object is modified. The window ends 100 past the start, so primeiro 1 gives
                // paginacaofim 101.
                if (pag.primeiro < 0)
                {
                    pag.primeiro = 1;
                }
                query.paginacaoini = pag.primeiro;
                query.paginacaofim = pag.primeiro + 100;
            }

            return DB.ExecuteQuery(query);
        }

        /// <summary>
        /// Accepts exactly two parts separated by a single space: a column name, optionally
        /// qualified by a table, then asc or desc in any case. "TB_BLOG.DS_TITULO DESC" passes.
        /// "DS_TITULO" alone, or text with a double space, fails because Split does not give two
        /// parts.
        /// </summary>
        private static bool _ordenacao_valida(string ordenacao)
        {
            string[] ord = ordenacao.Split(' ');
            return ord.Length == 2
                && Regex.IsMatch(ord[0], @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$")
                && (string.Equals(ord[1], "asc", StringComparison.OrdinalIgnoreCase) || string.Equals(ord[1], "desc", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Every field is sent except ID_BLOG.
        /// </summary>
        private long _insert(tb_blog blog)
        {
            string proc_name = "PCK_POR_MOBILE.BLOG_SALVAR_NOVO";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_DS_TITULO", blog.DS_TITULO);
            DB.ParameterAdd("P_DS_TITULO_EN", blog.DS_TITULO_EN);
            DB.ParameterAdd("P_DS_DESCR", blog.DS_DESCR);
            DB.ParameterAdd("P_DS_DESCR_EN", blog.DS_DESCR_EN);
            DB.ParameterAdd("P_DS_CONTENT", blog.DS_CONTENT);
            DB.ParameterAdd("P_DS_CONTENT_EN", blog.DS_CONTENT_EN);
            DB.ParameterAdd("P_DS_THUMBNAIL", blog.DS_THUMBNAIL);
            DB.ParameterAdd("P_DS_FULLIMAGE", blog.DS_FULLIMAGE);
            DB.ParameterAdd("P_FL_ATIVO", blog.FL_ATIVO);
            

            return base.ExecuteProcedure(proc_name);
        }

        /// <summary>
        /// Same parameters as _insert, plus P_ID_BLOG, which names the post to change.
        /// </summary>
        private long _update(tb_blog blog)
        {
            string proc_name = "PCK_POR_MOBILE.BLOG_SALVAR";

            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_BLOG", blog.ID_BLOG);
            DB.ParameterAdd("P_DS_TITULO", blog.DS_TITULO);
            DB.ParameterAdd("P_DS_TITULO_EN", blog.DS_TITULO_EN);
            DB.ParameterAdd("P_DS_DESCR", blog.DS_DESCR);
            DB.ParameterAdd("P_DS_DESCR_EN", blog.DS_DESCR_EN);
            DB.ParameterAdd("P_DS_CONTENT", blog.DS_CONTENT);
            DB.ParameterAdd("P_DS_CONTENT_EN", blog.DS_CONTENT_EN);
            DB.ParameterAdd("P_DS_THUMBNAIL", blog.DS_THUMBNAIL);
            DB.ParameterAdd("P_DS_FULLIMAGE", blog.DS_FULLIMAGE);
            DB.ParameterAdd("P_FL_ATIVO", blog.FL_ATIVO);
            return base.ExecuteProcedure(proc_name);
        }

        #endregion

        /// <summary>
        /// Listar ultimos blog
        /// </summary>
        /// <param name="dtRef"></param>
        /// <returns></returns>
        public DataTable listar_blogs(DateTime dtRef)
        {
            // Unlike the other reads, the procedure's rows are returned as a raw table, without
            // entity mapping.
            return _query_list(dtRef);
        }

        /// <summary>
        /// dtRef is passed as dt_atu. ExecuteProc returns rows, whereas the save paths use
        /// ExecuteProcedure, which returns a long.
        /// </summary>
        private DataTable _query_list(DateTime? dtRef=null)
        {
            var proc_name = "PCK_POR_MOBILE.BLOGS";
            DB.ParameterClear();
            DB.ParameterAdd("dt_atu", dtRef);
            return ExecuteProc(proc_name);
        }
    }
}
