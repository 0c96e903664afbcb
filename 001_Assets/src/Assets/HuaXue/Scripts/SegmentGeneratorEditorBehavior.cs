/*
 * Previews a Segment in the editor by regenerating its track every frame. The object deactivates
 * itself in play mode. Each edit-mode Update re-initializes the generator with testRandomSeed and
 * chains up to 32 chunks end to end, starting from this transform. Each chunk is drawn into a
 * hidden mesh that is cached and reused across frames.
 */
using System;
using System.Collections.Generic;
using HuaXue;
using UnityEngine;

[ExecuteInEditMode]
public class SegmentGeneratorEditorBehavior : DataSerializableBehavior
{
    /// <summary>
    /// Serves as both the serialized data, through the overrides below, and the generator that is
    /// run.
    /// </summary>
    public Segment segmentGenerator;
    public int testRandomSeed;
    [HideInInspector]
    public float probability;

    private MeshBuilder meshBuilder;

    #region Sero implementation

    public override IDataSerializable GetDataSerializable()
    {
        return segmentGenerator;
    }

    public override void SetDataSerializable(IDataSerializable dataSerializable)
    {
        segmentGenerator = (Segment)dataSerializable;
    }

    public override IDataSerializableFactory GetFactory()
    {
        return SegmentFactory.Instance;
    }

    #endregion

    public void Start()
    {
        if (Application.isPlaying)
            gameObject.SetActive(false);
    }

    public override void Update()
    {
        base.Update();
        Init();
        if (Application.isPlaying || segmentGenerator == null)
            return;
        if (meshBuilder == null)
            meshBuilder = new MeshBuilder();
        // Caps the number of chunks generated in one frame at 32.
        int loopingCounter = 32;
        segmentGenerator.Init(testRandomSeed);
        TrackChunk lastGeneratedChunk = null;
        Vector3 nextChunkPosition = transform.position;
        Quaternion nextChunkRotaion = transform.rotation;
        int chunkCount = 0;
        while (segmentGenerator.HasNextChunk() && loopingCounter-- > 0)
        {
            if (lastGeneratedChunk != null)
            {
                // After the first chunk, each chunk starts at the previous chunk's last waypoint,
                // transformed by that chunk's position and rotation, and faces along that
                // waypoint's forward direction.
                TrackWaypoint llwp = lastGeneratedChunk.LastWaypoint();
                llwp.Transform(lastGeneratedChunk.position, lastGeneratedChunk.rotation);
                nextChunkPosition = llwp.position;
                nextChunkRotaion = Quaternion.LookRotation(llwp.forward, Vector3.up);
            }

            TrackChunk nextChunkGen = segmentGenerator.GetNextChunk();
            // An invalid chunk ends the frame, and meshes for any later chunk indices keep their
            // previous contents.
            if (nextChunkGen == null || !nextChunkGen.IsValid())
                return;
            nextChunkGen.position = nextChunkPosition;
            nextChunkGen.rotation = nextChunkRotaion;
            if (lastGeneratedChunk != null)
            {
                // The new chunk's first waypoint is replaced by the previous chunk's last
                // waypoint, keeping only the new chunk's own position and rotation, so both chunks
                // share the seam waypoint's other data.
                TrackWaypoint llwp = lastGeneratedChunk.LastWaypoint();
                llwp.position = nextChunkGen.waypoints[0].position;
                llwp.rotation = nextChunkGen.waypoints[0].rotation;
                nextChunkGen.waypoints[0] = llwp;
            }

            nextChunkGen.Init(8);
            // A mesh is created only when the chunk index reaches the cached count, so the list
            // grows to the longest chain seen. HideAndDontSave keeps these meshes out of the
            // hierarchy and out of saved scenes.
            if (chunkCount == meshes.Count)
            {
                Mesh mesh = new Mesh();
                mesh.hideFlags = HideFlags.HideAndDontSave;
                meshes.Add(mesh);
            }
            TrackChunkEditorBehavior.DrawTrack(nextChunkGen, lastGeneratedChunk, meshes[chunkCount], meshBuilder);
            lastGeneratedChunk = nextChunkGen;
            chunkCount++;
        }
    }

    private List<Mesh> meshes = new List<Mesh>();
}
