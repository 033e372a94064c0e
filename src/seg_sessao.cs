/*
 * Opens and impersonates user sessions and fetches a session's menu by calling stored procedures
 * in PCK_POR_ACESSO. Each public method calls its matching database method, which clears DB's
 * parameters, adds the procedure's arguments and returns the resulting DataTable.
 * tb_seg_sessao.Create or tb_seg_menu.CreateList then maps the rows. These database methods call
 * DB.ExecuteProcedureDT directly rather than the BaseNegocio wrapper, so this class begins no
 * transaction and does not close the connection.
 */
using System;
using System.Collections.Generic;
using System.Web;

namespace fentera.negocio
{
    [Serializable]
    public class seg_sessao : BaseNegocio, fentera.interfaces.iseg_sessao
    {
        public fentera.entity.tb_seg_sessao login(string _userlogin, string _password, string _ip, long _dominio, int cd_acesso, int cd_acao)
        {
            return fentera.entity.tb_seg_sessao.Create(_login(_userlogin, _password, _ip, _dominio, cd_acesso, cd_acao, ""));
        }
        public fentera.entity.tb_seg_sessao impersonate(string _userlogin, string _userimp, string _ip)
        {
            return fentera.entity.tb_seg_sessao.Create(_impersonate(_userlogin, _userimp, _ip));
        }
        /// <summary>
        /// Logs in by passport id alone: the id goes in as the login with an empty password and
        /// domain 0, and json is passed on to P_JSON.
        /// </summary>
        public fentera.entity.tb_seg_sessao login2(string _idpassaporte, string _ip, int cd_acesso, int cd_acao, string json)
        {
            return fentera.entity.tb_seg_sessao.Create(_login(_idpassaporte, "", _ip, 0, cd_acesso, cd_acao, json));
        }
        public List<fentera.entity.tb_seg_menu> getMenu(fentera.entity.tb_seg_sessao seg_sessao)
        {
            return fentera.entity.tb_seg_menu.CreateList(_getmenu(seg_sessao.ID_PASSAPORTE));
        }

        #region "database"
        public System.Data.DataTable _login(string _userlogin, string _password, string _ip, long _dominio, int cd_acesso, int cd_acao, string json)
        {
            string sqlexe = "PCK_POR_ACESSO.SESSAO_LOGIN";
            // Caps the payload at 8000 characters, so a 9000-character string sends only its first
            // 8000; null or empty json passes through unchanged.
            if (!string.IsNullOrEmpty(json) && json.Length > 8000)
            {
                json = json.Substring(0, 8000);
            }
            DB.ParameterClear();
            DB.ParameterAdd("P_CD_LOGIN", _userlogin);
            DB.ParameterAdd("P_DSPASSWORD", _password);
            DB.ParameterAdd("P_DS_IP", _ip);
            DB.ParameterAdd("P_ID_DOMINIO", _dominio);
            DB.ParameterAdd("P_CD_PERMISSAO", cd_acesso);
            DB.ParameterAdd("P_CD_ACAO", cd_acao);
            DB.ParameterAdd("P_JSON", json);

            return DB.ExecuteProcedureDT(sqlexe);
        }

        public System.Data.DataTable _impersonate(string _userlogin, string _userimp, string _ip)
        {
            string sqlexe = "PCK_POR_ACESSO.SESSAO_IMPERSONATE";
            DB.ParameterClear();
            DB.ParameterAdd("P_CD_LOGIN", _userlogin);
            DB.ParameterAdd("P_CD_LOGIN_IMP", _userimp);
            DB.ParameterAdd("P_DS_IP", _ip);

            return DB.ExecuteProcedureDT(sqlexe);
        }

        public System.Data.DataTable _getmenu(string _idpassaporte)
        {
            string sqlexe = "PCK_POR_ACESSO.SPR_RETORNA_MENU";
            DB.ParameterClear();
            DB.ParameterAdd("P_ID_PASSAPORTE", _idpassaporte);

            return DB.ExecuteProcedureDT(sqlexe);
        }
        #endregion
    }
}
