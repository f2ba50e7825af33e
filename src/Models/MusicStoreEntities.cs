/*
 * Defines the Entity Framework context and the entity classes for albums, genres and artists, with
 * the context set to the MySQL provider configuration. Each Album links to one Genre and one
 * Artist through its id columns and navigation properties.
 */
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;

namespace MvcMusicStore.Models
{
    [DbConfigurationType(typeof(MySql.Data.Entity.MySqlEFConfiguration))]
    public class MusicStoreEntities : DbContext
    {
        public DbSet<Album> Albums { get; set; }
        public DbSet<Genre> Genres { get; set; }
        public DbSet<Artist> Artists { get; set; }
    }

    public class Album
    {
        public int AlbumId { get; set; }
        public int GenreId { get; set; }
        public int ArtistId { get; set; }
        /// <summary>
        /// Validation fails for a null, empty or whitespace-only Title and shows this message.
        /// </summary>
        [Required(ErrorMessage = "标题不能为空哦~")]
        public string Title { get; set; }
        /// <summary>
        /// Being virtual lets Entity Framework proxies lazy-load the related row.
        /// </summary>
        public virtual Genre Genre { get; set; }
        public virtual Artist Artist { get; set; }
    }

    public class Genre
    {
        public int GenreId { get; set; }
        public string Name { get; set; }
    }

    public class Artist
    {
        public int ArtistId { get; set; }
        public string Name { get; set; }
    }
}
