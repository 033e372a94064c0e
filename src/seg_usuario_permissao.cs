/*
 * Reads and saves a user's permission flags. Reads query the VW_SEG_USUARIO_PERMISSAO view for one
 * user, optionally narrowed to one permission, and map the rows with the vw_seg_usuario_permissao
 * factories. Saving passes six flags to a PCK_POR_ACESSO procedure through
 * BaseNegocio.ExecuteProcedure, in its own transaction. The passport id sent with each save comes
 * from the session, so setsessao must be called first.
 */
using System;
using System.Data;
using ralvelin.com.conexao;
using ralvelin.com.plataforma.comum;
using fentera.entity;
using fentera.models;

namespace fentera.negocio
{
    [Serializable]
    public class seg_usuario_permissao : BaseNegocio, fentera.interfaces.iseg_usuario_permissao
    {
        /// <summary>
        /// Only list is filled; the WISELista's paginacao and listOrdenacao stay as the constructor
        /// leaves them.
        /// </summary>
        public WISELista<vw_seg_usuario_permissao> listar(long ID_USUARIO)
        {
            return new WISELista<vw_seg_usuario_permissao>() { list = vw_seg_usuario_permissao.CreateList(_query(ID_USUARIO)) };
        }

        public vw_seg_usuario_permissao listar(long ID_USUARIO, long ID_PERMISSAO)
        {
            return vw_seg_usuario_permissao.Create(_query(ID_USUARIO, ID_PERMISSAO));
        }

        public long salvar(vw_seg_usuario_permissao seg_usuario_permissao)
        {
            return _update(seg_usuario_permissao);
        }

        #region "database"
        /// <summary>
        /// Each permission is read as a plain FL_ column plus an _ATIVO companion; _update writes
        /// back only the six plain flags.
        /// </summary>
        System.Data.DataTable _query(long ID_USUARIO, long? ID_PERMISSAO = null)
        {
            DB.ParameterClear();
            dbquery db = new dbquery();
            db.TabelaAdd("VW_SEG_USUARIO_PERMISSAO");
            db.Campo_Add("ID_USUARIO");
            db.Campo_Add("ID_PERMISSAO");
            db.Campo_Add("DS_PERMISSAO");
            db.Campo_Add("FL_CONSULTAR_ATIVO");
            db.Campo_Add("FL_INCLUIR_ATIVO");
            db.Campo_Add("FL_ALTERAR_ATIVO");
            db.Campo_Add("FL_APROVAR_ATIVO");
            db.Campo_Add("FL_ENCAMINHAR_ATIVO");
            db.Campo_Add("FL_CHECAR_DOC_ATIVO");
            db.Campo_Add("FL_CONSULTAR");
            db.Campo_Add("FL_INCLUIR");
            db.Campo_Add("FL_ALTERAR");
            db.Campo_Add("FL_APROVAR");
            db.Campo_Add("FL_ENCAMINHAR");
            db.Campo_Add("FL_CHECAR_DOC");

            DB.ParameterAdd("VW_SEG_USUARIO_PERMISSAO.ID_USUARIO", ID_USUARIO);
            db.filtroAdd("ID_USUARIO", dbquery.tipoFiltro.IgualParametrizado);

            // Without a permission id every permission row of the user is returned; with one, the
            // result is narrowed to that permission, which the two-argument listar maps into one
            // object.
            if (ID_PERMISSAO != null)
            {
                DB.ParameterAdd("VW_SEG_USUARIO_PERMISSAO.ID_PERMISSAO", ID_PERMISSAO);
                db.filtroAdd("ID_PERMISSAO", dbquery.tipoFiltro.IgualParametrizado);
            }


            return DB.ExecuteQuery(db);
        }

        long _update(vw_seg_usuario_permissao seg_usuario_permissao)
        {
            string sqlexe = "PCK_POR_ACESSO.SEG_USUARIO_PERMISSAO_SALVAR";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", id_passaporte);
            DB.ParameterAdd("P_ID_USUARIO", seg_usuario_permissao.ID_USUARIO);
            DB.ParameterAdd("P_ID_PERMISSAO", seg_usuario_permissao.ID_PERMISSAO);
            // Each boolean goes to the procedure as "1" or "0".
            DB.ParameterAdd("P_FL_CONSULTAR", seg_usuario_permissao.FL_CONSULTAR ? "1" : "0");
            DB.ParameterAdd("P_FL_INCLUIR", seg_usuario_permissao.FL_INCLUIR ? "1" : "0");
            DB.ParameterAdd("P_FL_ALTERAR", seg_usuario_permissao.FL_ALTERAR ? "1" : "0");
            DB.ParameterAdd("P_FL_APROVAR", seg_usuario_permissao.FL_APROVAR ? "1" : "0");
            DB.ParameterAdd("P_FL_ENCAMINHAR", seg_usuario_permissao.FL_ENCAMINHAR ? "1" : "0");
            DB.ParameterAdd("P_FL_CHECAR_DOC", seg_usuario_permissao.FL_CHECAR_DOC ? "1" : "0");

            return base.ExecuteProcedure(sqlexe);
        }
        #endregion
    }
}
