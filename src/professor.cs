/*
 * Reads, lists and saves teacher records. Listing goes through _query_professor, which builds a
 * dbquery over TB_PROFESSOR joined to TB_PROFESSOR_SIT. It turns the filled fields of a sample
 * tb_professor into filters, applies a checked or default sort and optional paging, and runs the
 * query on DB. Saving and registering add named parameters and call a PCK_POR_MOBILE procedure
 * through ExecuteProcedure. Every query and procedure begins with DB.ParameterClear, so parameters
 * left on the shared DB by an earlier call are not sent again.
 */
using System;
using System.Linq;
using ralvelin.com.conexao;
using fentera.interfaces;
using fentera.entity;
using System.Data;

namespace fentera.negocio
{
  public class professor : BaseNegocio, iprofessor
  {

    /// <summary>
    /// Builds the situation drop-down from TB_PROFESSOR_SIT, with ID_SITUACAO as value and
    /// DS_SITUACAO as text, sorted by description.
    /// </summary>
    public WISESelect selectlistSituacao()
    {
      return SelectValue.CreateList(_query_situacao(), "ID_SITUACAO", "DS_SITUACAO");
    }

    /// <summary>
    /// Each value is a "column direction" pair that passes _ordenacao_valida when it comes back as
    /// filtro.ordenacao.
    /// </summary>
    public WISESelect selectlistOrdenacao()
    {
      WISESelect select = new WISESelect();
      select.Add(new SelectValue() { value = "DS_NOME asc", text = "Nome (asc)" });
      select.Add(new SelectValue() { value = "DS_NOME desc", text = "Nome (desc)" });
      return select;
    }

    /// <summary>
    /// Fetches one teacher by ID. The sample has only ID_PROFESSOR set, so the ID is the only
    /// filter, with no paging and the default name order.
    /// </summary>
    public tb_professor listar(long ID)
    {
      return tb_professor.Create(_query_professor(null, null, new tb_professor() { ID_PROFESSOR = ID }));
    }
    public WISELista<tb_professor> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_professor professor = null)
    {
      WISELista<tb_professor> ret = new WISELista<tb_professor>();
      DataTable dt = _query_professor(pag, filtro, professor);

      ret.list = tb_professor.CreateList(dt);
      ret.paginacao = new WISEPaginacao();
      // With paging, the counts come from the PRIMEIRO, ULTIMO, QUANTIDADE and TOTAL columns of
      // the first row. Without paging they describe the whole result: for example, 7 rows give
      // primeiro 1, ultimo 7, quantidade 7 and total 7.
      if (dt.Rows.Count > 0)
      {
        if (pag != null)
        {
          ret.paginacao.primeiro = Convert.ToInt32(dt.Rows[0]["PRIMEIRO"]);
          ret.paginacao.ultimo = Convert.ToInt32(dt.Rows[0]["ULTIMO"]);
          ret.paginacao.quantidade = Convert.ToInt32(dt.Rows[0]["QUANTIDADE"]);
          ret.paginacao.total = Convert.ToInt32(dt.Rows[0]["TOTAL"]);
        }
        else
        {
          ret.paginacao.primeiro = 1;
          ret.paginacao.ultimo = dt.Rows.Count;
          ret.paginacao.quantidade = ret.paginacao.ultimo;
          ret.paginacao.total = ret.paginacao.ultimo;
        }

        // Sort options are attached only when at least one row was found.
        ret.listOrdenacao = selectlistOrdenacao();
      }
      else
      {
        // An empty result sets all four counts to zero and leaves listOrdenacao unset.
        ret.paginacao.quantidade = ret.paginacao.total = ret.paginacao.ultimo = ret.paginacao.primeiro = 0;
      }
      return ret;
    }

    public long registrar(int ID)
    {
      return _registrar(ID);
    }

    /// <summary>
    /// A null ID_PROFESSOR runs the insert procedure and any other value runs the update procedure;
    /// both return ExecuteProcedure's long result.
    /// </summary>
    public long salvar(tb_professor professor)
    {
      if (professor.ID_PROFESSOR == null)
      {
        return _insert(professor);
      }
      else
      {
        return _update(professor);
      }
    }

    private DataTable _query_professor(WISEPaginacao pag, WISEFiltro filtro, tb_professor professor = null)
    {
      DB.ParameterClear();
      dbquery query = new dbquery();
      query.TabelaAdd("TB_PROFESSOR", "");
      query.Campo_Add("ID_PROFESSOR");
      query.Campo_Add("DS_NOME");
      query.Campo_Add("CD_MATRICULA");
      query.Campo_Add("FL_ATIVO");
      query.Campo_Add("CD_CPF");
      query.Campo_Add("DS_EMAIL");
      query.Campo_Add("ID_USUARIO");
      query.Campo_Add("ID_SITUACAO");
      query.Campo_Add("DH_INCL");
      query.Campo_Add("ID_USU_INCL");
      query.Campo_Add("DH_ALT");
      query.Campo_Add("ID_USU_ALT");
      query.Campo_Add("FL_COORDENADOR");

      // Filters are built only from a sample object, and each ParameterAdd is paired with a
      // filtroAdd on the same column. The ID filter is added whenever a sample is passed; the
      // other fields are added only when filled.
      if (professor != null)
      {
        DB.ParameterAdd("TB_PROFESSOR.ID_PROFESSOR", professor.ID_PROFESSOR);
        query.filtroAdd("ID_PROFESSOR", dbquery.tipoFiltro._numero_);

        if (professor.FL_ATIVO != null)
        {
          DB.ParameterAdd("TB_PROFESSOR.FL_ATIVO", professor.FL_ATIVO);
          query.filtroAdd("FL_ATIVO", dbquery.tipoFiltro._texto_);
        }
        if (!string.IsNullOrWhiteSpace(professor.DS_NOME))
        {
          DB.ParameterAdd("TB_PROFESSOR.DS_NOME", professor.DS_NOME);
          query.filtroAdd("DS_NOME", dbquery.tipoFiltro._texto_);
        }
        if (!string.IsNullOrWhiteSpace(professor.CD_MATRICULA))
        {
          // Several registration numbers can be separated by ';'. Each non-blank piece is quoted,
          // with inner quotes doubled, and the pieces are joined by commas. For example, "A1;B'2"
          // becomes TB_PROFESSOR.CD_MATRICULA in ('A1','B''2'). Empty pieces, such as the one from
          // the appended ';', are skipped.
          string matriculas = "";
          string[] arrMat = (professor.CD_MATRICULA + ";").Split(';');
          foreach (var mat in arrMat)
          {
            if (!string.IsNullOrWhiteSpace(mat))
            {
              if (matriculas.Length > 0)
                matriculas += ",";
              matriculas += "'" + mat.Replace("'", "''") + "'";
            }
          }
          // If every piece was blank, no registration filter is added.
          if (!string.IsNullOrWhiteSpace(matriculas))
          {
            query.filtroAdd("CD_MATRICULA", dbquery.tipoFiltro._virgulasLike, "TB_PROFESSOR.CD_MATRICULA in (" + matriculas + ")");
          }
        }

        // A situation of 0 or less adds no situation filter.
        if (professor.ID_SITUACAO != null){
          if (professor.ID_SITUACAO > 0){
            DB.ParameterAdd("TB_PROFESSOR.ID_SITUACAO", professor.ID_SITUACAO);
            query.filtroAdd("ID_SITUACAO", dbquery.tipoFiltro._numero_);

          }
        }
      }



      //outras informações
      query.TabelaAdd("TB_PROFESSOR_SIT", "");
      // The situation description comes from TB_PROFESSOR_SIT, linked to TB_PROFESSOR through
      // ID_SITUACAO.
      query.Campo_Add("DS_SITUACAO");
      query.refer_Add("ID_SITUACAO", "ID_SITUACAO", "TB_PROFESSOR");

      //ordenacao
      if (filtro != null && filtro.ordenacao != null && filtro.ordenacao != "" && _ordenacao_valida(filtro.ordenacao.Split(' ')))
      {
        // This is reached only after _ordenacao_valida accepted the text split on single spaces,
        // so ord holds exactly a column and asc or desc.
        string[] ord = filtro.ordenacao.Split(' ');
        query.Ordenacao_Add(ord[0], ord[1]);
      }
      else
      {
        // Any missing or rejected order, such as "DS_NOME  desc" with two spaces (three parts),
        // falls back to name ascending.
        query.Ordenacao_Add("TB_PROFESSOR.DS_NOME", "asc");
      }



      if (pag != null)
      {
        query.paginacao = true;
        // A negative start is reset to 1 on the caller's pag object, while 0 is kept. The end is
        // always the start plus 100: for example, primeiro 1 gives paginacaofim 101.
        if (pag.primeiro < 0) pag.primeiro = 1;
        query.paginacaoini = pag.primeiro;
        query.paginacaofim = pag.primeiro + 100;
      }
      return DB.ExecuteQuery(query);
    }

    /// <summary>
    /// Accepts an order only as exactly two parts: a non-empty column made of letters, digits, '_'
    /// or '.', and then "asc" or "desc" in any case. "TB_PROFESSOR.DS_NOME DESC" passes, while
    /// "DS_NOME; desc" fails on the ';'.
    /// </summary>
    private static bool _ordenacao_valida(string[] ord)
    {
      if (ord.Length != 2 || ord[0].Length == 0) return false;
      if (!string.Equals(ord[1], "asc", StringComparison.OrdinalIgnoreCase) && !string.Equals(ord[1], "desc", StringComparison.OrdinalIgnoreCase)) return false;
      foreach (char c in ord[0])
      {
        if (!(char.IsLetterOrDigit(c) || c == '_' || c == '.')) return false;
      }
      return true;
    }

    private DataTable _query_situacao()
    {
      DB.ParameterClear();
      dbquery query = new dbquery();
      query.TabelaAdd("TB_PROFESSOR_SIT", "");
      query.Campo_Add("ID_SITUACAO");
      query.Campo_Add("DS_SITUACAO");
      query.Ordenacao_Add("DS_SITUACAO", "asc");
      return DB.ExecuteQuery(query);
    }

    /// <summary>
    /// Builds SQL text over TB_ACCESS_TURMAS with left joins to levels and languages, and counts
    /// TB_ALUNO rows per class as QT_ALUNOS. It adds a where on A.CODIGO when a turma is given and
    /// always orders by description.
    /// </summary>
    private DataTable _query_turma(WISEPaginacao pag, WISEFiltro filtro, tb_turma turma = null)
    {
      DB.ParameterClear();
      string cmd= @"
SELECT A.CODIGO, A.DESCRICAO, A.NIVEL AS NIVEL_CODIGO, STATUS, PEC, 
TB_ACCESS_NIVEIS.NIVEL AS NIVEL_DESCRICAO, TB_ACCESS_NIVEIS.IDIOMA AS IDIOMA_CODIGO,
TB_ACCESS_IDIOMAS.IDIOMA AS IDIOMA_DESCRICAO,
(select count(*)  from TB_ALUNO WHERE ACCESS_TURMA = A.CODIGO) QT_ALUNOS
FROM TB_ACCESS_TURMAS A LEFT JOIN TB_ACCESS_NIVEIS  ON (TB_ACCESS_NIVEIS.CODIGO = A.NIVEL)
					   LEFT JOIN TB_ACCESS_IDIOMAS ON (TB_ACCESS_IDIOMAS.CODIGO= TB_ACCESS_NIVEIS.IDIOMA)
";

      if (turma!=null)
      {
        if (!string.IsNullOrWhiteSpace(turma.CODIGO.ToString()))
        {
          cmd += " where A.CODIGO=" + turma.CODIGO.ToString();

        }
      }
      cmd += " order by A.DESCRICAO";
      return DB.ExecuteQuery(cmd);
    }


    /// <summary>
    /// Calls PROFESSOR_REGISTRAR with the current id_passaporte and the given teacher ID.
    /// </summary>
    public long _registrar(int ID)
    {
      string procName = "PCK_POR_MOBILE.PROFESSOR_REGISTRAR";
      DB.ParameterClear();
      DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
      DB.ParameterAdd("P_ID_PROFESSOR", ID);
      return ExecuteProcedure(procName);
    }

    /// <summary>
    /// Sends every editable field for a new teacher. FL_COORDENADOR is sent as 1 only when true, so
    /// null and false both become 0.
    /// </summary>
    public long _insert(tb_professor professor)
    {
      string procName = "PCK_POR_MOBILE.PROFESSOR_SALVAR_NOVO";
      DB.ParameterClear();
      DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
      DB.ParameterAdd("P_DS_NOME", professor.DS_NOME);
      DB.ParameterAdd("P_CD_MATRICULA", professor.CD_MATRICULA);
      DB.ParameterAdd("P_FL_ATIVO", professor.FL_ATIVO);
      DB.ParameterAdd("P_CD_CPF", professor.CD_CPF);
      DB.ParameterAdd("P_DS_EMAIL", professor.DS_EMAIL);
      DB.ParameterAdd("P_ID_USUARIO", professor.ID_USUARIO);
      DB.ParameterAdd("P_ID_SITUACAO", professor.ID_SITUACAO);
      DB.ParameterAdd("P_FL_COORDENADOR", professor.FL_COORDENADOR == true ? 1 : 0);
      return ExecuteProcedure(procName);
    }

    /// <summary>
    /// Besides id_passaporte, the update passes only the ID and the coordinator flag (1 only when
    /// true), so the object's other fields are not sent.
    /// </summary>
    public long _update(tb_professor professor)
    {
      string procName = "PCK_POR_MOBILE.PROFESSOR_SALVAR";
      DB.ParameterClear();
      DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
      DB.ParameterAdd("P_ID_PROFESSOR", professor.ID_PROFESSOR);
      DB.ParameterAdd("P_FL_COORDENADOR", professor.FL_COORDENADOR == true ? 1 : 0);
      return ExecuteProcedure(procName);
    }
  }

}
