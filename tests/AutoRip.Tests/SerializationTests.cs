/*
 * Round-trips six array serializers through one CArchive. Three elements of patterned bytes are
 * stored, then the archive is switched to loading by setting word 24 and zeroing word 8, and they
 * are read back into a second buffer. With word 8 at 1 a further load comes up short and must
 * throw CArchiveException with cause 3. A null array with a nonzero count throws, while a zero
 * count is accepted.
 */
using System;
using Xunit;

public unsafe class SerializationTests
{
    private delegate void Serialize(CArchive* ar, void* elements, int count);

    [Fact]
    public void StoredArraysLoadBackAndAShortReadOrNullArrayThrows()
    {
        var serializers = new (Serialize, int)[] {
            ((ar, p, n) => Module1.SerializeCutTracks(ar, (CCutTrack*)p, n), 152),
            ((ar, p, n) => Module1.SerializeFingerprintBeginEvents(ar, (BroadcastTrackBegin_Fingerprint_Event**)p, n), 4),
            ((ar, p, n) => Module1.SerializeLocalTrackEndEvents(ar, (Local_BroadcastTrackEndEvent**)p, n), 4),
            ((ar, p, n) => Module1.SerializeLocalTrackBeginEvents(ar, (Local_BroadcastTrackBeginEvent**)p, n), 4),
            ((ar, p, n) => Module1.SerializeUInts(ar, (uint*)p, n), 4),
            ((ar, p, n) => Module1.SerializeRadioRipTracks(ar, (CRadioRipTrack**)p, n), 4) };
        foreach ((Serialize serialize, int size) in serializers)
        {
            byte* data = (byte*)Module1.@new((uint)(3 * size)), back = (byte*)Module1.@new((uint)(3 * size));
            for (int i = 0; i < 3 * size; i++)
                data[i] = (byte)(i * 7 + size);
            CArchive* ar = Native.New<CArchive>();
            serialize(ar, data, 3);
            Native.SetInt(ar, 8, 0);
            Native.SetInt(ar, 24, 1);
            serialize(ar, back, 3);
            Assert.Equal(Native.Bytes(data, 3 * size), Native.Bytes(back, 3 * size));

            Native.SetInt(ar, 8, 1);
            Assert.Equal(3, Assert.Throws<CArchiveException>(() => serialize(ar, back, 3)).Cause);
            Assert.Throws<ArgumentException>(() => serialize(ar, null, 1));
            serialize(ar, null, 0);
        }
    }
}
