// Namespaces that the files import and from which they use no type.
namespace ralvelin.com.notificacao { }
namespace ralvelin.com.bancodedados { }
namespace ralvelin.com.plataforma.comum { }
namespace fentera.entity.inputs { }
