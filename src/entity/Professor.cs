/*
 * A serializable pair of a nullable user id and a name.
 */
using System;

namespace fentera.entity
{
    [Serializable]
    public class Professor : entidade<Professor>
    {
        public long? ID_USUARIO { get; set; }
        public string DS_NOME { get; set; }
    }
}
