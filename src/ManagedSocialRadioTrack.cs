/*
 * A mutable record of a social radio track: its name, artist-title text, ID, downloaded size and
 * total size, exposed as ISocialRadioTrack. Every property reads or writes its protected field
 * directly, so derived classes can set values without going through the properties. Dispose has
 * nothing to release.
 */
using System;
using System.Runtime.ExceptionServices;

internal class ManagedSocialRadioTrack : AutoRip.ISocialRadioTrack, IDisposable
{
    protected string _name;
    public virtual string Name
    {
        get {return _name;}
        set {_name = value;}
    }

    protected string _artistTitle;
    public virtual string ArtistTitle
    {
        get{return _artistTitle;}
        set {_artistTitle = value;}
    }

    protected int _id;
    public virtual int Id
    {
        get{return _id;}
        set{_id = value;}
    }

    protected int _downloadedSize;
    public virtual int DownloadedSize
    {
        get{return _downloadedSize;}
        set{_downloadedSize = value;}
    }
    
    protected int _totalSize;
    public virtual int TotalSize
    {
        get{return _totalSize;}
        set{_totalSize = value;}
    }

    #region IDisposable Members
    /// <summary>
    /// The attribute sits on an empty override point, so nothing happens when a track is disposed.
    /// </summary>
    [HandleProcessCorruptedStateExceptions] 
    protected virtual void Dispose(bool disposing)
    {
    }
    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    #endregion
}
