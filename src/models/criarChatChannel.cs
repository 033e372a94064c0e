/*
 * Serializable entity whose three ids and IS_GROUP are non-nullable, so any left unset hold 0 and
 * false.
 */
using System;

namespace fentera.models
{
    [Serializable]
    public class criarChatChannel : fentera.entity.entidade<criarChatChannel>
    {
        public long ID_PROFESSOR { get; set; }
        public long ID_ALUNO { get; set; }
        public long ID_TURMA { get; set; }
        public bool IS_GROUP { get; set; }
    }
}
