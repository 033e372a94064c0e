using System;

namespace fentera.entity
{
    [Serializable]
    public class vw_seg_usuario_permissao : entidade<vw_seg_usuario_permissao>
    {
    }
}
