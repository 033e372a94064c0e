/*
 * Lists, reads and saves texts in TB_MEMO_TEXTOS and serves per-student text data through
 * PCK_POR_MOBILE procedures. Listing runs _query_texto, which joins each text to its level in
 * TB_ACCESS_NIVEIS, filters by a sample tb_mytext, sorts and optionally pages. listar wraps those
 * rows with paging counts and order options. salvar picks the PCK_POR_MEMOCLASS insert or update
 * procedure by whether ID_MEMO_TEXTO is null. The student methods clear DB's parameters, add named
 * ones and turn ExecuteProc's table into result objects, returning empty defaults when no rows
 * come back.
 */
using System;
using System.Collections.Generic;
using System.Data;
using ralvelin.com.conexao;
using fentera.interfaces;
using fentera.entity;

namespace fentera.negocio
{
  public class texto : BaseNegocio, itexto
  {
    /// <summary>
    /// The values use DS_NIVEL and DS_TITULO, which match the query's columns because NIVEL is
    /// selected as DS_NIVEL. Each value passes _ordenacao_valida.
    /// </summary>
    public WISESelect selectlistOrdenacao() {
      WISESelect select = new WISESelect();
      select.Add(new SelectValue(){ value = "DS_NIVEL asc", text = "NÍvel (asc)" });
      select.Add(new SelectValue(){ value = "DS_NIVEL desc", text = "Nível (desc)" });
      select.Add(new SelectValue(){ value = "DS_TITULO asc", text = "Título (asc)" });
      select.Add(new SelectValue(){ value = "DS_TITULO desc", text = "Título (desc)" });
      return select;
    }

    /// <summary>
    /// Reads one text by ID through a sample with only ID_MEMO_TEXTO set, so only the ID filter
    /// applies.
    /// </summary>
    public tb_mytext listar(long ID)
    {
      return tb_mytext.Create(_query_texto(null, null, new tb_mytext() { ID_MEMO_TEXTO = ID}));
    }
    /// <summary>
    /// Paged results take their counts from the first row's PRIMEIRO, ULTIMO, QUANTIDADE and TOTAL
    /// columns. Unpaged results use the row count, so 4 rows give 1, 4, 4, 4. An empty result gives
    /// all zeros and no order options.
    /// </summary>
    public WISELista<tb_mytext> listar(WISEPaginacao pag = null, WISEFiltro filtro = null, tb_mytext texto = null)
    {
      WISELista<tb_mytext> ret = new WISELista<tb_mytext>();
      DataTable dt = _query_texto(pag, filtro, texto);

      ret.list = tb_mytext.CreateList(dt);
      ret.paginacao = new WISEPaginacao();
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

        ret.listOrdenacao = selectlistOrdenacao();
      }
      else
      {
        ret.paginacao.quantidade = ret.paginacao.total = ret.paginacao.ultimo = ret.paginacao.primeiro = 0;
      }
      return ret;
    }

    /// <summary>
    /// A null ID_MEMO_TEXTO inserts through TEXTO_SALVAR_NOVO and any other value updates through
    /// TEXTO_SALVAR; both return ExecuteProcedure's long.
    /// </summary>
    public long salvar(tb_mytext texto)
    {
      if (texto.ID_MEMO_TEXTO == null)
      {
        return _insert(texto);
      }
      else
      {
        return _update(texto);
      }
    }

    private DataTable _query_texto(WISEPaginacao pag, WISEFiltro filtro, tb_mytext texto = null)
    {
      DB.ParameterClear();
      dbquery query = new dbquery();
      query.TabelaAdd("TB_MEMO_TEXTOS", "");
      query.Campo_Add("ID_MEMO_TEXTO");
      query.Campo_Add("DS_TITULO");
      query.Campo_Add("DS_INTRO");
      query.Campo_Add("ID_SITUACAO");
      query.Campo_Add("DT_INCL");
      query.Campo_Add("ID_NIVEL");
     

      if (texto != null)
      {
        // With a sample, the ID filter is added whatever ID_MEMO_TEXTO holds; FL_ATIVO is added
        // only when set.
        DB.ParameterAdd("TB_MEMO_TEXTOS.ID_MEMO_TEXTO", texto.ID_MEMO_TEXTO);
        query.filtroAdd("ID_MEMO_TEXTO", dbquery.tipoFiltro._numero_);
        if (texto.FL_ATIVO != null)
        {
          DB.ParameterAdd("TB_MEMO_TEXTOS.FL_ATIVO", texto.FL_ATIVO);
          query.filtroAdd("FL_ATIVO", dbquery.tipoFiltro._texto_);
        }
      }
      // The title filter needs only a non-null DS_TITULO, so an empty string still adds it.
      if (texto != null && texto.DS_TITULO != null)
      {
        DB.ParameterAdd("TB_MEMO_TEXTOS.DS_TITULO", texto.DS_TITULO);
        query.filtroAdd("DS_TITULO", dbquery.tipoFiltro._texto_, "", true);
      }

      // The level table is linked to TB_MEMO_TEXTOS through CODIGO and ID_NIVEL, and its NIVEL
      // column is exposed as DS_NIVEL.
      query.TabelaAdd("TB_ACCESS_NIVEIS", "");
      query.Campo_Add("NIVEL", "NIVEL AS DS_NIVEL");
     
      query.refer_Add("CODIGO", "ID_NIVEL", "TB_MEMO_TEXTOS");
      // Compares the joined table's NIVEL with the sample's DS_NIVEL; as with the title, any
      // non-null value adds the filter.
      if (texto != null && texto.DS_NIVEL!= null)
      {
        DB.ParameterAdd("TB_ACCESS_NIVEIS.NIVEL", texto.DS_NIVEL);
        query.filtroAdd("NIVEL", dbquery.tipoFiltro._texto_, "", true);
      }

      //ordenacao
      if (filtro != null && filtro.ordenacao != null && filtro.ordenacao != "" && _ordenacao_valida(filtro.ordenacao.Split(' ')))
      {
        // This is reached only for a checked order: a column of letters, digits, '_' or '.' plus
        // asc or desc. Anything else sorts by title ascending.
        string[] ord = filtro.ordenacao.Split(' ');
        query.Ordenacao_Add(ord[0], ord[1]);
      }
      else
      {
        query.Ordenacao_Add("TB_MEMO_TEXTOS.DS_TITULO", "asc");
      }

      if (pag != null)
      {
        query.paginacao = true;
        // A negative start becomes 1 on the caller's object, and the end is the start plus 100:
        // primeiro 201 gives paginacaoini 201 and paginacaofim 301.
        if (pag.primeiro < 0) pag.primeiro = 1;
        query.paginacaoini = pag.primeiro;
        query.paginacaofim = pag.primeiro + 100;
      }
      return DB.ExecuteQuery(query);
    }

    /// <summary>
    /// Applies the same rule as the teacher sort check: "DS_TITULO asc" passes, while "DS_TITULO"
    /// alone or "DS_TITULO up" fails.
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

    /// <summary>
    /// Sends level, title, intro and situation for a new text, together with the current
    /// id_passaporte.
    /// </summary>
    private long _insert(tb_mytext texto)
    {

        string procName = "PCK_POR_MEMOCLASS.TEXTO_SALVAR_NOVO";
        DB.ParameterClear();
        DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
        DB.ParameterAdd("P_ID_NIVEL", texto.ID_NIVEL);
        DB.ParameterAdd("P_DS_TITULO", texto.DS_TITULO);
        DB.ParameterAdd("P_DS_INTRO", texto.DS_INTRO);
        DB.ParameterAdd("P_ID_SITUACAO", texto.ID_SITUACAO);
        return ExecuteProcedure(procName);

      
    }

    /// <summary>
    /// Sends the ID plus the same four fields as the insert.
    /// </summary>
    private long _update(tb_mytext texto)
    {
      string procName = "PCK_POR_MEMOCLASS.TEXTO_SALVAR";
      DB.ParameterClear();
      DB.ParameterAdd("P_ID_PASSAPORTE", this.id_passaporte);
      DB.ParameterAdd("P_ID_MEMO_TEXTO", texto.ID_MEMO_TEXTO);
      DB.ParameterAdd("P_ID_NIVEL", texto.ID_NIVEL );
      DB.ParameterAdd("P_DS_TITULO", texto.DS_TITULO);
      DB.ParameterAdd("P_DS_INTRO", texto.DS_INTRO);
      DB.ParameterAdd("P_ID_SITUACAO", texto.ID_SITUACAO);
      return ExecuteProcedure(procName);

        
    }


    /// <summary>
    /// Builds the level drop-down with CODIGO as value and NIVEL as text. It is limited to rows
    /// with FL_ATIVO = 1 and has no explicit order.
    /// </summary>
    public WISESelect selectlistNivel()
    {
      return SelectValue.CreateList(_query_texto_nivel(), "CODIGO", "NIVEL");
    }

    private DataTable _query_texto_nivel()
    {
      DB.ParameterClear();
      dbquery query = new dbquery();
      query.TabelaAdd("TB_ACCESS_NIVEIS", "");
      query.Campo_Add("CODIGO");
      query.Campo_Add("NIVEL");
      DB.ParameterAdd("TB_ACCESS_NIVEIS.FL_ATIVO", 1);
      query.filtroAdd("FL_ATIVO", dbquery.tipoFiltro._numero_);
      return DB.ExecuteQuery(query);
    }

    /// <summary>
    /// Runs the same single-ID read as listar(long).
    /// </summary>
    public tb_mytext alterar_corrigir(long ID)
    {
      return tb_mytext.Create(_query_texto(null, null, new tb_mytext() { ID_MEMO_TEXTO = ID }));
    }

    /// <summary>
    /// Here page comes second, but get_my_texts takes it third, so the call passes the arguments
    /// back in that order. No rows give an empty list.
    /// </summary>
    public List<Texto> listar_my_text(long id_aluno, int page,int id_turma)
    {
      try
      {
        List<Texto> ret = new List<Texto>();
        DataTable dt = get_my_texts(id_aluno, id_turma, page);
        if (dt.Rows.Count > 0)
        {
          ret = Texto.CreateList(dt);
        }

        return ret;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    private DataTable get_my_texts(long id_aluno, int id_turma,  int page)
    {
      try
      {
        string procName = "PCK_POR_MOBILE.MEMOCLASS_TEXT_ALUNO";
        DB.ParameterClear();
        DB.ParameterAdd("id_aluno", id_aluno);
        DB.ParameterAdd("id_turma", id_turma);
        // page arrives 1-based and is sent 0-based: page 1 becomes page_no 0 and page 3 becomes 2,
        // with 10 texts per page.
        DB.ParameterAdd("page_no", page-1);
        DB.ParameterAdd("page_size", 10);
        return ExecuteProc(procName);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }




    /// <summary>
    /// When MEMOCLASS_FEITO_PERCENT returns no rows, a newly constructed MemoClassPercent is
    /// returned instead of null.
    /// </summary>
    public MemoClassPercent memo_class_percent(long id_aluno, int id_turma)
    {
      try
      {
        MemoClassPercent ret = new MemoClassPercent();
        DataTable dt = get_memo_class_percent(id_aluno, id_turma);
        if (dt.Rows.Count > 0)
        {
          ret = MemoClassPercent.Create(dt);
        }

        return ret;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    private DataTable get_memo_class_percent(long id_aluno, int id_turma)
    {
      try
      {
        string procName = "PCK_POR_MOBILE.MEMOCLASS_FEITO_PERCENT";
        DB.ParameterClear();
        DB.ParameterAdd("id_aluno", id_aluno);
        DB.ParameterAdd("id_turma", id_turma);
        return ExecuteProc(procName);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }


    /// <summary>
    /// Follows the same pattern: an empty result from MEMOCLASS_BADGE yields a new MemoClassBadge.
    /// </summary>
    public MemoClassBadge memo_class_badge(long id_aluno, int id_turma)
    {
      try
      {
        MemoClassBadge ret = new MemoClassBadge();
        DataTable dt = get_memo_class_badge(id_aluno, id_turma);
        if (dt.Rows.Count > 0)
        {
          ret = MemoClassBadge.Create(dt);
        }

        return ret;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    private DataTable get_memo_class_badge(long id_aluno, int id_turma)
    {
      try
      {
        string procName = "PCK_POR_MOBILE.MEMOCLASS_BADGE";
        DB.ParameterClear();
        DB.ParameterAdd("id_aluno", id_aluno);
        DB.ParameterAdd("id_turma", id_turma);
        return ExecuteProc(procName);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }


    /// <summary>
    /// Calls MEMO_ULTIMO_PEGADO_SALVAR with the student, the class and tipo, and returns
    /// ExecuteNonQueryProc's int result unchanged.
    /// </summary>
    public int salvar_last_fetched_date(long id_aluno, int id_turma, int tipo)
    {
      try
      {

        string procName = "PCK_POR_MOBILE.MEMO_ULTIMO_PEGADO_SALVAR";
        DB.ParameterClear();
        DB.ParameterAdd("id_aluno", id_aluno);
        DB.ParameterAdd("id_turma", id_turma);
        DB.ParameterAdd("tipo", tipo);
        return ExecuteNonQueryProc(procName);
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }
  }

}
