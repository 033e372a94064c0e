/*
 * Business layer for recorded videos that runs database procedures through the shared DB parameter
 * list inherited from BaseNegocio. Each method clears that list, adds named parameters, runs one
 * procedure and either maps the resulting DataTable to entity objects or returns a single value.
 * Covers adding a video, a paged and sortable professor listing, detail, delete, publishing, a
 * student-facing paged list and view counting. Because the parameter list is shared, every call
 * clears it first so values from an earlier call are not sent again.
 */
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using fentera.entity;
using fentera.interfaces;

namespace fentera.negocio
{
    public class video : BaseNegocio, ivideo
    {
        /// <summary>
        /// Maps the table returned by usp_addvideo to an entity through tb_video_recordings.Create.
        /// </summary>
        public tb_video_recordings add_video(tb_video_recordings _addvideomodel) => tb_video_recordings.Create(_add_video(_addvideomodel));

        private DataTable _add_video(tb_video_recordings _addvideomodel)
        {
            String procedure = "usp_addvideo";
            DB.ParameterClear();
            DB.ParameterAdd("P_TITLE", _addvideomodel.TITLE);
            DB.ParameterAdd("P_DESCRIPTION", _addvideomodel.DESCRIPTION);
            DB.ParameterAdd("P_ACCESS_LEVEL", _addvideomodel.ACCESS_LEVEL);
            DB.ParameterAdd("P_MEDIA_NAME", _addvideomodel.MEDIA_NAME);
            return ExecuteProcedureDT(procedure);
        }

        /// <summary>
        /// Pages are zero-based with 100 rows each; page 2 returning 37 rows gives primeiro 201 and
        /// ultimo 237, while quantidade simply holds the page number.
        /// </summary>
        public WISELista<fentera.entity.Video> listar(fentera.entity.Video video, Int32 pageNo, Int32 orderBy)
        {
            WISELista<fentera.entity.Video> retorno = new WISELista<fentera.entity.Video>();
            retorno.paginacao = new WISEPaginacao();
            retorno.list = new List<fentera.entity.Video>();
                
            DataTable dt = get_videos(video.titulo,video.nivel,video.turma,video.id_professor, 100, pageNo, orderBy);
            if (dt.Rows.Count > 0)
            {
                retorno.list = fentera.entity.Video.CreateList(dt);
                retorno.paginacao.primeiro = (pageNo * 100) + 1;
                retorno.paginacao.ultimo = (pageNo * 100) + dt.Rows.Count;
                retorno.paginacao.quantidade = pageNo;
                // TOTAL is read from the first row only, so the procedure has to repeat the
                // overall match count on each returned row.
                retorno.paginacao.total = Convert.ToInt32(dt.Rows[0]["TOTAL"]);
                // termino is the last zero-based page: TOTAL / 100 rounded up, less one. For
                // example, 250 matches give 2 and 200 give 1.
                retorno.paginacao.termino = (int)Math.Ceiling(Convert.ToDecimal(dt.Rows[0]["TOTAL"]) / 100) - 1;
                retorno.listOrdenacao = selectlistOrdenacao();
            }
            else
            {
                // An empty result sets these four fields to 0, but leaves termino at its default
                // and listOrdenacao unset.
                retorno.paginacao.primeiro = retorno.paginacao.ultimo = retorno.paginacao.quantidade = retorno.paginacao.total = 0;
            }
            return retorno;
        }


        private DataTable get_videos(string titulo, string nivel, string turma, long id_professor, int page_size, int page_no , int order_by)
        {
            string procedure = "PCK_POR_VIDEO.RECORDINGS";
            DB.ParameterClear();
            DB.ParameterAdd("titulo", titulo);
            DB.ParameterAdd("nivel", nivel);
            DB.ParameterAdd("turma", turma);
            DB.ParameterAdd("id_professor", id_professor);
            DB.ParameterAdd("page_size", page_size);
            DB.ParameterAdd("page_no", page_no);
            DB.ParameterAdd("order_by", order_by);
            return ExecuteProc(procedure);
        }

        /// <summary>
        /// Lists the four sort choices, with values "1" to "4", shown alongside the paged listing.
        /// </summary>
        public WISESelect selectlistOrdenacao()
        {
            WISESelect ret = new WISESelect();
            ret.Add(new SelectValue() { text = "Titulo (asc)" ,value = "1" });
            ret.Add(new SelectValue() { text = "Titulo (desc)", value = "2" });
            ret.Add(new SelectValue() { text = "Nivel (asc)", value = "3" });
            ret.Add(new SelectValue() { text = "Nivel (desc)", value = "4" });
            return ret;
        }

        public tb_video_recordings detail(int id)
        {
            tb_video_recordings videomodel = new tb_video_recordings();
            // Uses only the first returned row, so an id that returns no rows makes Rows[0] throw.
            videomodel = tb_video_recordings.Create(GetVideo(id).Rows[0]);
            return videomodel;
        }

        private DataTable GetVideo(long videoId)
        {
            string procedure = "PCK_POR_VIDEO.RECORDING_DETAIL";

            DB.ParameterClear();
            DB.ParameterAdd("id", videoId);

            return ExecuteProc(procedure);
        }

        public string delete(long id)
        {
            string procedure = "PCK_POR_VIDEO.RECORDING_DELETE";
            DB.ParameterClear();
            DB.ParameterAdd("video_recording_id", id);
            // Returns DS_VIDEO from the first row that the delete procedure returns.
            return Convert.ToString(ExecuteProc(procedure).Rows[0]["DS_VIDEO"]);
        }

        public int publish_unpublish(long video_id, long updated_by, Boolean is_publish)
        {
            string procedure = "PCK_POR_VIDEO.RECORDINGS_PUBLISH";
            DB.ParameterClear();
            DB.ParameterAdd("id_video", video_id);
            DB.ParameterAdd("updated_by", updated_by);
            DB.ParameterAdd ("is_publish", is_publish);
            return ExecuteNonQueryProc(procedure);
        }

        public List<VideoAluno> listar_video_aluno(long alunoId, string searchText,int page)
        {
            try
            {
                List<VideoAluno> lista_video_aluno = new List<VideoAluno>();

                lista_video_aluno = new List<VideoAluno>();

                DataTable get_vidoes_aluno_dt = get_vidoes_aluno(alunoId, searchText, page);
                if (get_vidoes_aluno_dt.Rows.Count > 0)
                {
                    // An empty result leaves the empty list, so callers get an empty list rather
                    // than null.
                    lista_video_aluno = VideoAluno.CreateAlunoVideos(get_vidoes_aluno_dt);
                }

                return lista_video_aluno;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// To use in the aluno mobile
        /// </summary>
        private DataTable get_vidoes_aluno(long alunoId, string searchText,int page)
        {
            try
            {
                string procedure = "PCK_POR_MOBILE.VIDEO_RECORDINGS";

                DB.ParameterClear();

                DB.ParameterAdd("id_aluno", alunoId);
                DB.ParameterAdd("search_param", searchText);
                // Callers pass a one-based page and the procedure takes a zero-based one: page 1
                // is sent as 0, with 10 videos per page.
                DB.ParameterAdd("page_no", (page - 1));
                DB.ParameterAdd("page_size", 10);

                return ExecuteProc(procedure);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public int update_view_count(long id_video, bool is_complete_viewed, long id_aluno)
        {
            try
            {
                string procedure = "PCK_POR_MOBILE.VIDEO_RECORDING_VIEW_INCREMENTO";
                DB.ParameterClear();
                DB.ParameterAdd("id_video", id_video);
                // Marks whether the student watched the whole video, alongside incrementing the
                // view count.
                DB.ParameterAdd("is_ver_inteiro", is_complete_viewed);
                DB.ParameterAdd("@id_usuario", id_aluno);

                return ExecuteNonQueryProc(procedure);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

    }
}
