/*
 * Contract with three ways to obtain a tb_seg_sessao: login from a user, password, ip and domain
 * id; impersonate from two user logins and an ip; and login2 from an _idpassaporte and a json
 * string. getMenu takes a session and lists tb_seg_menu.
 */
using System.Collections.Generic;
using System.Web;
using System;

namespace fentera.interfaces
{
    public interface iseg_sessao
    {
        fentera.entity.tb_seg_sessao login(string _userlogin, string _password, string _ip, long _dominio, int cd_acesso, int cd_acao);
        fentera.entity.tb_seg_sessao impersonate(string _userlogin, string _userimp, string _ip);
        fentera.entity.tb_seg_sessao login2(string _idpassaporte, string _ip, int cd_acesso, int cd_acao, string json);
        List<fentera.entity.tb_seg_menu> getMenu(fentera.entity.tb_seg_sessao seg_sessao);
    }
}
