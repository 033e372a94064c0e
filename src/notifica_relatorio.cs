/*
 * Reports which notifications have been assigned to students and, for one notification, each
 * assigned student's sent and read flags. Two SQL queries feed both single-entity and list
 * results. The summary groups TB_NOTIFICA_ALUNO rows so each notification appears once, and the
 * detail joins TB_ALUNO for names.
 */
using System.Collections.Generic;
using System.Data;
using fentera.entity;
using fentera.interfaces;
namespace fentera.negocio
{
    public class notifica_relatorio : BaseNegocio, inotifica_relatorio
    {
        private DataTable _query_notificacao()
        {
            string sql = @"select tbna.ID_NOTIFICACAO, tbn.DS_TITULO_PT from TB_NOTIFICA_ALUNO tbna
                inner join TB_NOTIFICACAO tbn ON tbna.ID_NOTIFICACAO = tbn.ID_NOTIFICACAO 
				group by tbn.DS_TITULO_PT, tbna.ID_NOTIFICACAO";
            return DB.ExecuteQuery(sql);
        }
        /// <summary>
        /// Returns one row per student linked to the given notification. The inner joins drop links
        /// whose student or notification row is missing.
        /// </summary>
        private DataTable _query_notificacao_detalhe(long id)
        {
            string sql = @"select tbna.ID_NOTIFICACAO, tbna.ID_ALUNO, tbna.FL_ENVIADO, tbna.FL_LIDO, tbn.DS_TITULO_PT, tba.DS_NOME, tbn.DH_ALT from TB_NOTIFICA_ALUNO tbna 
                inner join TB_NOTIFICACAO tbn ON tbna.ID_NOTIFICACAO = tbn.ID_NOTIFICACAO 
                inner join TB_ALUNO tba ON tba.ID_ALUNO = tbna.ID_ALUNO WHERE tbna.ID_NOTIFICACAO = " + id;
            return DB.ExecuteQuery(sql);
        }

        /// <summary>
        /// Explicit interface implementation, reachable only through inotifica_relatorio.
        /// </summary>
        tb_notifica_relatorio inotifica_relatorio.tabela()
        {
            return tb_notifica_relatorio.Create(_query_notificacao());
        }

        public List<tb_notifica_relatorio> listar()
        {
            return tb_notifica_relatorio.CreateList(_query_notificacao());
        }

        tb_notifica_relatorio inotifica_relatorio.tabelaDetalhe(long id)
        {
            return tb_notifica_relatorio.Create(_query_notificacao_detalhe(id));
        }

        public List<tb_notifica_relatorio> listarDetalhe(long id)
        {
            return tb_notifica_relatorio.CreateList(_query_notificacao_detalhe(id));
        }
    }
}
