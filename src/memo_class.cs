/*
 * Keeps student sessions identified by a GUID code: getUUIDCode creates the code, stores it with
 * the caller's IP through NOVO_SEG_SESSAO_ALUNO and returns it, and the other session calls pass
 * that code back to validate, keep alive, cancel or save text. A mobile side sends text with
 * enviaSessaoAluno and reads edited text back with buscaTextoAluno, keyed by device, student and
 * origin. Each public method hands off to a private one that clears the inherited DB parameters,
 * adds its own and runs one stored procedure of PCK_POR_ALUNO.
 */
using System;
using System.Data;
using ralvelin.com.conexao;
using fentera.entity;

namespace fentera.negocio
{
    [Serializable]
    public class memo_class : BaseNegocio, fentera.interfaces.imemo_class
    {
        /// <summary>
        /// The code is stored by _insert_code before it is returned, and the long that _insert_code
        /// returns is discarded.
        /// </summary>
        public string getUUIDCode(string ip)
        {
            string code = System.Guid.NewGuid().ToString();
            this._insert_code(ip, code);
            return code;
        }

        /// <summary>
        /// The ip argument is not passed on: only the code goes to VALIDA_SEG_SESSAO_ALUNO, and the
        /// table it returns is mapped into tb_seg_sessao_aluno.
        /// </summary>
        public tb_seg_sessao_aluno seg_sessao_aluno(string ip, string uuidcode)
        {
            return this._seg_sessao_aluno(uuidcode);
        }

        public void enviaSessaoAluno(string qrcode, Int64 iddevice, Int64 aluno_id, Int64 tp_origem, Int64 origem_id, string texto)
        {

           this._envia_sessao_aluno(qrcode,iddevice, aluno_id, tp_origem, origem_id, texto);
        }

        public string buscaTextoAluno(Int64 iddevice, Int64 aluno_id, Int64 tp_origem, Int64 origem_id)
        {
            return this._buscaTextoAluno(iddevice, aluno_id, tp_origem, origem_id);
        }


        /// <summary>
        /// keep alive para manter a sessao viva
        /// </summary>
        /// <param name="uuidcode"></param>
        public void keepalive(string uuidcode)
        {
            this._keepalive(uuidcode);
        }

        public void cancelaSessaoAluno(string uuidcode)
        {
            this._cancela_sessao_aluno(uuidcode);
        }

        public void salvaTextoAluno(string uuidcode, string texto_ds)
        {
            this._salvaTextoAluno(uuidcode, texto_ds);
        }







        // ACESSO INTERNO ------------------------------------------------------

        private Int64 _insert_code(string ip, string code)
        {

            string procedure;
            procedure = "PCK_POR_ALUNO.NOVO_SEG_SESSAO_ALUNO";
            DB.ParameterClear();
            DB.ParameterAdd("@P_UUID", code);
            DB.ParameterAdd("@P_DS_IP", ip);
            return ExecuteProcedure(procedure);
        }

        private tb_seg_sessao_aluno _seg_sessao_aluno(string code)
        {
            string procedure;
            procedure = "PCK_POR_ALUNO.VALIDA_SEG_SESSAO_ALUNO";
            DB.ParameterClear();
            DB.ParameterAdd("@P_UUID", code);
            return fentera.entity.tb_seg_sessao_aluno.Create(ExecuteProcedureDT(procedure));
        }

        /// <summary>
        /// The qrcode argument travels as the UUID parameter, and these mobile parameters carry
        /// neither the @ nor the P_ prefix of the session procedures.
        /// </summary>
        private Int64 _envia_sessao_aluno(string qrcode, Int64 iddevice, Int64 aluno_id, Int64 tp_origem, Int64 origem_id, string texto)
        {
            string procedure;
            procedure = "PCK_POR_ALUNO.MOBILE_ENVIA_SESSAO_ALUNO";
            DB.ParameterClear();
            DB.ParameterAdd("UUID", qrcode);
            DB.ParameterAdd("ID_DISPOSITIVO", iddevice);
            DB.ParameterAdd("ID_ALUNO", aluno_id);
            DB.ParameterAdd("TP_ORIGEM", tp_origem);
            DB.ParameterAdd("ID_ORIGEM", origem_id);
            DB.ParameterAdd("DS_TEXTO", texto);
            return ExecuteProcedure(procedure);
        }

        /// <summary>
        /// Returns DS_EDITADO only when the first row's ID_SITUACAO reads 3 or 4. Any other status,
        /// a null status (which ToString turns into an empty string) or no row at all gives an
        /// empty string, and any further rows are ignored.
        /// </summary>
        private string _buscaTextoAluno(Int64 iddevice, Int64 aluno_id, Int64 tp_origem, Int64 origem_id)
        {
            string procedure;
            procedure = "PCK_POR_ALUNO.MOBILE_BUSCA_SESSAO_ALUNO";
            DB.ParameterClear();
            DB.ParameterAdd("ID_DISPOSITIVO", iddevice);
            DB.ParameterAdd("ID_ALUNO", aluno_id);
            DB.ParameterAdd("TP_ORIGEM", tp_origem);
            DB.ParameterAdd("ID_ORIGEM", origem_id);
            DataTable dt = ExecuteProcedureDT(procedure);
            string texto = "";

            if(dt.Rows.Count>0)
            {
                if(dt.Rows[0]["ID_SITUACAO"].ToString()=="4" || dt.Rows[0]["ID_SITUACAO"].ToString()=="3")
                {
                    texto = dt.Rows[0]["DS_EDITADO"].ToString(); //VOU BUSCAR O QUE RECEBI DO PROFESSOR.
                }
            }

            return texto;

        }

        private void _keepalive(string uuidcode)
        {
            string procedure;
            procedure = "PCK_POR_ALUNO.KEEPALIVE_SEG_SESSAO_ALUNO";
            DB.ParameterClear();
            DB.ParameterAdd("@P_UUID", uuidcode);
            ExecuteProcedure(procedure);
            
        }

        private void _cancela_sessao_aluno(string uuidcode)
        {
            string procedure;
            procedure = "PCK_POR_ALUNO.CANCELA_SEG_SESSAO_ALUNO";
            DB.ParameterClear();
            DB.ParameterAdd("@P_UUID", uuidcode);
            ExecuteProcedure(procedure);

        }

        private void _salvaTextoAluno(string uuidcode, string texto_ds)
        {
            string procedure;
            procedure = "PCK_POR_ALUNO.SALVA_MEMOCLASS_TEXTO";
            DB.ParameterClear();
            DB.ParameterAdd("@P_UUID", uuidcode);
            DB.ParameterAdd("@P_DS_TEXTO_EDITADO", texto_ds);
            ExecuteProcedure(procedure);

        }


    }
}
