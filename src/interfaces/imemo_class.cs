/*
 * Contract of seven members, of which only getUUIDCode, seg_sessao_aluno and buscaTextoAluno
 * return a value; keepalive, cancelaSessaoAluno, salvaTextoAluno and enviaSessaoAluno are void and
 * report nothing back.
 */
using System.Data;
using System;
using fentera.entity;

namespace fentera.interfaces
{
    public interface imemo_class
    {
        string getUUIDCode(string ip);
        tb_seg_sessao_aluno seg_sessao_aluno(string ip, string uuidcode);
        void enviaSessaoAluno(string qrcode, Int64 iddevice, Int64 aluno_id, Int64 tp_origem, Int64 origem_id, string texto);
        string buscaTextoAluno(Int64 iddevice, Int64 aluno_id, Int64 tp_origem, Int64 origem_id);
        void keepalive(string uuidcode);
        void cancelaSessaoAluno(string uuidcode);
        void salvaTextoAluno(string uuidcode, string texto_ds);
    }
}
