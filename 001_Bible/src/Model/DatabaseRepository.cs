/*
 * Wraps one asynchronous SQLite.Net connection and exposes reads and writes for the Files, Plan,
 * Highlight, Bookmark and Notes tables. The constructor builds the connection from a platform and
 * a database path, and every method then awaits a call on that shared connection. Reads run raw
 * SELECT statements and map the rows onto the model types. Inserts, deletes and updates go through
 * the library's object-based methods and return the int result the library reports. AddJsonFiles,
 * DeleteNotes and AddBookmark swallow any exception and return a fallback value instead of
 * throwing.
 */
using Bible.Interface;
using SQLite.Net;
using SQLite.Net.Async;
using SQLite.Net.Interop;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Bible.Model
{
    public class DatabaseRepository
    {
        #region Connection
        /// <summary>
        /// Shared by every method; it is assigned only in the constructor.
        /// </summary>
        SQLiteAsyncConnection dbCon;
        public DatabaseRepository(ISQLitePlatform sqlPlatform, string dbPath)
        {

            if (dbCon == null)
            {
                // The false argument is SQLite.Net's storeDateTimeAsTicks option, so DateTime
                // columns such as Plan.StartDate are not stored as ticks.
                var connectionString = new SQLiteConnectionString(dbPath,false);
                // The async connection gets its lock-guarded synchronous connection through this
                // factory instead of holding one directly.
                Func<SQLiteConnectionWithLock> connectionFactory =
                    () =>
                        new SQLiteConnectionWithLock(sqlPlatform, connectionString);

                dbCon = new SQLiteAsyncConnection(connectionFactory);
            }
        }
        #endregion

        #region JsonFiles


        //Enable a version
        public async Task EnableFeature(Model.Files file)
        {
            // Raw UPDATE keyed on file.Id that changes only IsEnabled; any other field of file is
            // ignored. When no row has that Id, nothing changes and no error is raised.
            await dbCon.QueryAsync<Model.Files>("Update Files set IsEnabled = 1 where Id = ?", file.Id);
        }
        #endregion

        #region Plan

        //GET All Plans
        public async Task<List<Model.Plan>> GetPlans()
        {
            // Reads every row with no filter or ordering; an empty table yields an empty list.
            return await dbCon.QueryAsync<Model.Plan>("Select * From Plan");
        }
        //GET All Highlights
        public async Task<List<Model.HighLight>> GetHighlights()
        {
            // The table name here differs in case from the HighLight mapping; SQLite matches table
            // names case-insensitively, so both refer to the same table.
            return await dbCon.QueryAsync<Model.HighLight>("Select * From Highlight");
        }

        //Adding new Plan
        public async Task<int> AddPlan(Model.Plan plan)
        {
            // Plan.Id is marked AutoIncrement, so SQLite generates the key on insert and the
            // library sets it on the passed object.
            return await dbCon.InsertAsync(plan);
        }

        public async Task<int> AddHighlight(Model.HighLight highlight)
        {
            return await dbCon.InsertAsync(highlight);
        }

        //Deleting 
        public async Task<int> DeletePlan(Model.Plan plan)
        {
            // Deletes by primary key, so only plan.Id has to match the stored row.
            return await dbCon.DeleteAsync(plan);
        }


        //Updating  
        public async Task<int> UpdatePlan(Model.Plan plan)
        {
            // Rewrites the mapped columns of the row whose Id equals plan.Id.
            return await dbCon.UpdateAsync(plan);
        }

        #endregion
        #region Bookmark

        //GET All Bookmarks
        public async Task<List<Model.Bookmark>> GetBookmarks()
        {
            return await dbCon.QueryAsync<Model.Bookmark>("Select * From Bookmark");
        }
        //GET All Json files
        public async Task<List<Model.Files>> GetJsonFiles()
        {
            // There is no WHERE clause, so rows come back whether IsEnabled is set or not.
            return await dbCon.QueryAsync<Model.Files>("Select * From Files");
        }
        public async Task<int> AddJsonFiles(Model.Files file)
        {
            // Stays 0 if the insert throws; any exception, such as a duplicate key, is swallowed
            // and shows up only as this 0.
            var response = 0;
            try
            {
                response = await dbCon.InsertAsync(file);
            }
            catch
            {
                //May be already written to the database, so die silently
            }
            return response;
        }

        //Get all Notes
        public async Task<List<Model.Notes>> GetNotes()
        {
            return await dbCon.QueryAsync<Model.Notes>("Select * From Notes");
        }


        //Deleteing Notes
        public async Task<int> DeleteNotes(Model.Notes Note)
        {
            // -1 means the delete threw; a delete that matched no row returns 0 instead, so
            // callers can tell the two cases apart.
            var result = -1;
            try
            {
                result = await dbCon.DeleteAsync(Note);
            }
            catch
            {
                //May be already deleted from the database, so die silently
            }

            return result;
        }


        //Deleting Bookmark
        public async Task<int> DeleteBookmark(Model.Bookmark bookmark)
        {
            // Unlike DeleteNotes, any exception here reaches the caller.
            return await dbCon.DeleteAsync(bookmark);
        }

        public async Task<int> AddBookmark(Model.Bookmark bookmark)
        {
            // Falls back to 0 on any exception, the same pattern as AddJsonFiles.
            var response = 0;
            try
            {
                response = await dbCon.InsertAsync(bookmark);
            }
            catch
            {
                //May be already written to the database, so die silently
            }
            return response;
        }
        #endregion
        #region Notes
        //Adding
        public async Task<int> AddNotes(Model.Notes Note)
        {
            // Unlike AddBookmark and AddJsonFiles, an insert failure here is not caught.
            return await dbCon.InsertAsync(Note);
        }
        #endregion
    }
}
