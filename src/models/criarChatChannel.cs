using System;

namespace fentera.models
{
    [Serializable]
    public class criarChatChannel : fentera.entity.entidade<criarChatChannel>
    {
    }
}
