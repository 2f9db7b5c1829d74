/*
 * Entity Framework Core context over a SQLite file, exposing one DbSet per mapped table. A context
 * built without options configures itself. The first time this happens, GetDatabasePath walks up
 * from the executable's folder to find Data/aviator_master.db, copies it to aviator.db beside it
 * if that file is absent, and caches the working copy's path in the static database_path. Later
 * contexts reuse the cached path, so the search and copy happen once per process unless
 * database_path is set beforehand.
 */
using System;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;
using Path = System.IO.Path;
using File = System.IO.File;
using System.Diagnostics;

namespace Aviator.Models
{
    public class aviatorContext : DbContext
    {
        public aviatorContext()
        {
        }

        /// <summary>
        /// When the options passed here already name a provider, OnConfiguring leaves them alone.
        /// </summary>
        public aviatorContext(DbContextOptions<aviatorContext> options)
            : base(options)
        {
        }
        
        public virtual DbSet<Aircraft> Aircraft { get; set; }
        public virtual DbSet<Airports> Airports { get; set; }
        public virtual DbSet<Dataref> Dataref { get; set; }
        public virtual DbSet<Datasettings> Datasettings { get; set; }
        public virtual DbSet<EarthNav> EarthNav { get; set; }
        public virtual DbSet<Fpl> Fpl { get; set; }
        public virtual DbSet<Positions> Positions { get; set; }
        public virtual DbSet<Runways> Runways { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.HasAnnotation("ProductVersion", "2.2.1-servicing-10028");

            modelBuilder.Entity<Aircraft>(entity =>
            {
                // Id is the key by convention; ValueGeneratedOnAdd lets the database assign it, so
                // a new row keeps Id at 0 until SaveChanges.
                entity.HasIndex(e => e.Id)
                    .IsUnique();

                entity.Property(e => e.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<Airports>(entity =>
            {
                entity.HasIndex(e => e.Id)
                    .IsUnique();

                entity.Property(e => e.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<Dataref>(entity =>
            {
                entity.HasIndex(e => e.Id)
                    .IsUnique();

                entity.Property(e => e.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<Datasettings>(entity =>
            {
                entity.HasIndex(e => e.Id)
                    .IsUnique();

                entity.Property(e => e.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<EarthNav>(entity =>
            {
                entity.HasIndex(e => e.Id)
                    .IsUnique();

                entity.Property(e => e.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<Fpl>(entity =>
            {
                entity.HasIndex(e => e.Id)
                    .IsUnique();

                entity.Property(e => e.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<Positions>(entity =>
            {
                entity.HasIndex(e => e.Id)
                    .IsUnique();

                entity.Property(e => e.Id).ValueGeneratedOnAdd();
            });

            modelBuilder.Entity<Runways>(entity =>
            {
                entity.HasIndex(e => e.Id)
                    .IsUnique();

                entity.Property(e => e.Id).ValueGeneratedOnAdd();
            });

        }
		
        /// <summary>
        /// Static, so it is shared by every context instance; once set, GetDatabasePath returns
        /// without searching.
        /// </summary>
        public static string database_path { get; set; }

        public static void GetDatabasePath()
        {
            if(String.IsNullOrEmpty(database_path)) 
            {
                // The search starts from the folder holding the running executable, not from the
                // working directory.
                string _path =  Path.Combine(Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName), "");
                string _db = Path.Combine(_path, "Data", "aviator_master.db");

                AviatorLogger.Log("Finding database from: " + _path, "INFO");

                // Path.Combine never returns an empty string here, so the loop ends only on break
                // when the master file is found, or on the throw once GetParent returns null at
                // the filesystem root.
                while(!String.IsNullOrEmpty(_db))
                {
                    if (File.Exists(_db)) {
                        break;
                    } else {
                        _path = (System.IO.Directory.GetParent(_path) ?? throw new System.IO.FileNotFoundException("aviator_master.db not found in a Data folder above the executable", "aviator_master.db")).FullName;
                        _db = Path.Combine(_path, "Data", "aviator_master.db");
                    }
                }
                
                string _db_path = Path.Combine(_path, "Data", "aviator.db");

                // WE COPY THE MASTER DB TO A WORKING COPY
                if(!File.Exists(_db_path) )
                {
                    // The copy is made only when no working copy exists yet, so edits persist in
                    // aviator.db across runs and aviator_master.db is not written.
                    File.Copy(_db, _db_path);
                }

                database_path = _db_path;
                
                AviatorLogger.Log("Database found at: " + database_path, "INFO");
            }        
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        { 
            try
            {
                // IsConfigured is true when the options constructor supplied a provider, so this
                // branch runs only for contexts built with new aviatorContext().
                if (!optionsBuilder.IsConfigured)
                {
                    if(String.IsNullOrEmpty(database_path))
                    {
                        GetDatabasePath();
                    }

                    // For /app/Data/aviator.db this yields Data Source='/app/Data/aviator.db'.
                    optionsBuilder.UseSqlite("Data Source='" + database_path + "'");
                }
            }
            catch (Exception x)
            {
                AviatorLogger.LogException(x, "aviatorContext OnConfiguring", "ERROR");
                // Any failure here, including the not-found exception from GetDatabasePath, is
                // logged and then ends the whole process with exit code -100 instead of returning
                // a context without a database.
                Environment.Exit(-100);
            }
        }
    }
}
