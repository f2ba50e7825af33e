/*
 * Serves the album admin pages: a paged and searchable album list, details, create, edit and
 * delete. A search posted to Index stores a title predicate in Session, then redirects to the GET
 * Index, which applies it on every later page until an empty search clears it. Some actions open
 * their own short-lived context in a using block, and the rest share the db field, which Dispose
 * releases when the controller is disposed.
 */
using System;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using System.Web.Mvc;
using MvcMusicStore.Models;
using MvcPaging;

namespace MvcMusicStore.Controllers
{
    public class StoreManagerController : Controller
    {
        /// <summary>
        /// Shared context for the Create GET, Delete and Edit GET actions; the other actions open
        /// their own.
        /// </summary>
        private MusicStoreEntities db = new MusicStoreEntities();
        //
        // GET: /StoreManager/

        public static string searchkey = "";

        public ActionResult Index(int? page)
        {
            // Ensures the view always finds a string search key, even before any search is posted.
            if (Session["key"] == null)
                Session["key"] = "";
            using (MusicStoreEntities db = new MusicStoreEntities())
            {
                // Page numbers arrive 1-based and are passed on minus one: no page gives 0, and
                // page 3 gives 2.
                int pageNumber = (page ?? 1) - 1;

                if (Session["Search"] != null)
                {
                    // Set only by the POST Index, and only for a non-blank search.
                    Expression<Func<Album, bool>> pred = (Expression<Func<Album, bool>>)Session["Search"];
                    var albumsess = db.Albums
                        .Include(a => a.Genre)
                        .Include(a => a.Artist).OrderByDescending(a => a.AlbumId);
                    // Compiling the predicate makes Where take a Func, so the ordered albums are
                    // loaded and then filtered in memory, 18 per page.
                    return View(albumsess.Where(pred.Compile()).ToPagedList(pageNumber, 18));
                }

                var albums = db.Albums
                    .Include(a => a.Genre)
                    .Include(a => a.Artist).OrderByDescending(a => a.AlbumId);
                return View(albums.ToPagedList(pageNumber, 18));
            }
        }

        [ValidateInput(false)]
        [HttpPost]
        public ActionResult Index()
        {
            Expression<Func<Album, bool>> pred = PredicateExtensions.True<Album>();
            // Both the key and each title are lowercased, so "Rock" matches "ROCK ANTHEMS".
            string searchkey = Request["aa"].ToLower();
            Session["key"] = Request["aa"];
            ViewBag.SearchKey = searchkey;
            // A blank or whitespace-only key removes the stored filter, so the list shows all
            // albums again.
            if (!string.IsNullOrEmpty(searchkey.Trim()))
            {
                pred = pred.And(a => a.Title.ToLower().Contains(searchkey));
                Session["Search"] = pred;

            }
            else
            {
                Session.Remove("Search");
                Session["key"] = "";
            }

            // Redirecting to the GET action makes a new search start on the first page.
            return RedirectToAction("Index",new { page = 1 });//action有参数时的路由问题
        }

        //
        // GET: /StoreManager/Details/5

        public ActionResult Details(string id)
        {
            //检查参数是否合法
            if (ValidatorHelper.IsInt(id))
            {
                // Runs only after IsInt has accepted the id, so the conversion works on a checked
                // string.
                int myId = Convert.ToInt32(id);
                using (MusicStoreEntities db = new MusicStoreEntities())
                {
                    // SingleOrDefault gives null when no album matches, which leads to the error
                    // message below.
                    Album album = db.Albums.Include(a => a.Genre).Include(a => a.Artist)
                        .SingleOrDefault(a => a.AlbumId.Equals(myId));
                    if (album != null)
                    {
                        return View(album);
                    }
                    else
                    {
                        ViewBag.ErrorMessage = "无此记录哦~";
                    }
                }
            }
            else
            {
                //超范围发送页面
                ViewBag.ErrorMessage = "非法输入 已记录IP~";
            }
            // Reached both for an id that fails the check and for a missing album, with
            // ViewBag.ErrorMessage set to match.
            return View("~/Views/Shared/Error.cshtml");
        }

        public ActionResult Create()
        {
            // The dropdowns take GenreId and ArtistId as values and Name as the shown text.
            ViewBag.GenreId = new SelectList(db.Genres, "GenreId", "Name");
            ViewBag.ArtistId = new SelectList(db.Artists, "ArtistId", "Name");
            return View();
        }

        //
        // POST: /StoreManager/Create

        [HttpPost]
        public ActionResult Create(Album album)
        {
            using (MusicStoreEntities ent = new MusicStoreEntities())
            {

                if (ModelState.IsValid)
                {
                    ent.Albums.Add(album);
                    ent.SaveChanges();

                    return RedirectToAction("Index");
                }

                // ToList loads the choices now, because the view is rendered after this using
                // block has disposed ent; the album's ids stay selected.
                ViewBag.GenreId = new SelectList(ent.Genres.ToList(), "GenreId", "Name", album.GenreId);
                ViewBag.ArtistId = new SelectList(ent.Artists.ToList(), "ArtistId", "Name", album.ArtistId);
                return View(album);
            }
        }

        //
        // GET: /StoreManager/Delete/5

        public ActionResult Delete(int id)
        {
            Album album = db.Albums.Find(id);
            // A missing id returns 404 rather than an empty view.
            if (album == null) return HttpNotFound();
            return View(album);
        }

        //
        // POST: /StoreManager/Delete/5

        [HttpPost, ActionName("Delete")]
        public ActionResult DeleteConfirmed(int id)
        {
            Album album = db.Albums.Find(id);
            if (album == null) return HttpNotFound();
            // ActionName("Delete") lets this POST share the Delete URL, since C# cannot have two
            // methods with this same signature.
            db.Albums.Remove(album);
            db.SaveChanges();
            return RedirectToAction("Index");
        }

        public ActionResult Edit(int id)
        {
            Album album = (from a in db.Albums
                           select a).Where(a => a.AlbumId.Equals(id)).FirstOrDefault();
            if (album == null) return HttpNotFound();
            ViewBag.GenreId = new SelectList(db.Genres, "GenreId", "Name", album.GenreId);
            ViewBag.ArtistId = new SelectList(db.Artists, "ArtistId", "Name", album.ArtistId);
            return View(album);
        }

        //
        // POST: /StoreManager/Edit/5

        [HttpPost]
        [ValidateInput(false)]
        public ActionResult Edit(Album album)
        {
            using (MusicStoreEntities ent = new MusicStoreEntities())
            {

                ValidateRequest = false;
                if (ModelState.IsValid)
                {
                    // Marking the entry Modified attaches the posted album and saves all its
                    // properties by AlbumId, without loading the stored row first.
                    ent.Entry(album).State = EntityState.Modified;
                    ent.SaveChanges();
                    return RedirectToAction("Index");
                }
                ViewBag.GenreId = new SelectList(ent.Genres.ToList(), "GenreId", "Name", album.GenreId);
                ViewBag.ArtistId = new SelectList(ent.Artists.ToList(), "ArtistId", "Name", album.ArtistId);
                return View(album);
            }
        }
        public class RequestadList
        {
            public String genreName;
        }
        protected override void Dispose(bool disposing)
        {
            // Releases the shared context; the per-action contexts are already closed by their
            // using blocks.
            db.Dispose();
            base.Dispose(disposing);
        }
    }
}
