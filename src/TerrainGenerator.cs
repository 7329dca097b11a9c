/*
 * Produces terrain rows in batches by walking through an array of row sequences, initialising the
 * next one (wrapping to the first) whenever the current sequence finishes. init picks the starting
 * sequence from a checkpoint and returns how many rows lie before it. The counter generated tracks
 * rows produced so far and decides when generation has finished. Every batch, including empty and
 * top rows, is passed through each postprocessor in array order, with the previous rows for
 * context.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class TerrainGenerator:MonoBehaviour
{
    public RowSequence[] rowSequences;

    public RowSequence emptyRowSequence;

    public RowSequence topRowSequence;

    public RowsProducer rowProducer;

    /// <summary>
    /// Running count of main-sequence rows, including the checkpoint offset and prevRowsNumber;
    /// empty and top rows do not add to it.
    /// </summary>
    protected int generated=0;

    protected int checkPointsNumber;

    public int totalToGenerate=100;

    protected int currentRowSequence=0;

    public RowPostprocessor[] rowPostprocessors;

    /// <summary>
    /// initial receives the row count before the checkpoint, without prevRowsNumber, and generated
    /// is then offset by prevRowsNumber.
    /// </summary>
    public void init(int cellsNumber,int checkpoint,out int initial,int worldId,int prevRowsNumber)
    {

        rowProducer.init(cellsNumber,worldId);
        
        currentRowSequence=getSequenceForCheckpoint(checkpoint,worldId,out generated);
        Debug.Log("Generated: "+generated+" "+Time.time);
        initial=generated;
        generated+=prevRowsNumber;
        rowSequences[currentRowSequence].init();
        checkPointsNumber=calculateCheckpoints();

    }

    /// <summary>
    /// Returns the index of the sequence after the checkpoint-th sequence containing a CHECKPOINT
    /// cell, and 0 with rowsBefore 0 if checkpoint is 0 or no such sequence exists.
    /// </summary>
    protected int getSequenceForCheckpoint(int checkpoint,int worldId,out int rowsBefore)
    {
        rowsBefore=0;
        if(checkpoint==0)
            return 0;
        List<CellContentType> cellTypes=new List<CellContentType>();
        int checkpoints=0;
        if(worldId>0)
        {
            // In worlds after the first, the target moves one checkpoint further and the row count
            // starts at -2; world 1 with checkpoint 1 looks for the second checkpoint sequence.
            checkpoint++;
            rowsBefore-=2;
        }
        for(int i=0;i<rowSequences.Length;i++)
        {
            // Only sequential sequences are checked for checkpoints, but every sequence, of any
            // type, adds its toGenerate to the count.
            if(rowSequences[i] is SequentialRowSequence)
            {
                cellTypes.Clear();
                cellTypes.AddRange(((SequentialRowSequence)rowSequences[i]).types);
                if(cellTypes.Contains(CellContentType.CHECKPOINT))
                {
                    checkpoints++;
                    if(checkpoints==checkpoint)
                    {
                        Debug.Log("Returninr i "+i+" "+rowsBefore);
                        // For sizes 10, 5 (checkpoint), 8 and checkpoint 1, this returns 2 with
                        // rowsBefore 10, since the checkpoint sequence's own rows are not added.
                        return i+1;
                    }
                }
            }
            rowsBefore+=rowSequences[i].toGenerate;
        }
        rowsBefore=0;
        return 0;
    }


    public int getCheckpointsNumber()
    {
        return checkPointsNumber;
    }

    protected int calculateCheckpoints()
    {
        // Counts checkpoint sequences among child components, not from the rowSequences array, so
        // it can differ from the order used by getSequenceForCheckpoint.
        SequentialRowSequence[] sequences=GetComponentsInChildren<SequentialRowSequence>();
        List<CellContentType> cellTypes=new List<CellContentType>();
        int count=0;
        for(int k=0;k<sequences.Length;k++)
        {
            cellTypes.Clear();
            cellTypes.AddRange(sequences[k].types);
            if(cellTypes.Contains(CellContentType.CHECKPOINT))
            {
                count++;
            }
        }
        return count;
    }

    public List<TerrainRow> getNextRows(int desiredRows,bool onLeft,List<TerrainRow> prevRows)
    {
        return getNextRows(desiredRows,onLeft,prevRows,Vector3.zero);
    }

    public List<TerrainRow> getEmptyRows(int desiredRows,bool onLeft,List<TerrainRow> prevRows,Vector3 initialPos)
    {
        // The current generated count is passed on, but not increased for these rows.
        List<TerrainRow> rowsToReturn=emptyRowSequence.getNextRows(rowProducer,desiredRows,onLeft,initialPos,prevRows,generated);
        postprocessRows(rowsToReturn,prevRows);
        return rowsToReturn;
    }

    public List<TerrainRow> getTopRows(int desiredRows,bool onLeft,List<TerrainRow> prevRows,Vector3 initialPos)
    {
        List<TerrainRow> rowsToReturn=topRowSequence.getNextRows(rowProducer,desiredRows,onLeft,initialPos,prevRows,generated);
        postprocessRows(rowsToReturn,prevRows);
        return rowsToReturn;
    }

    /// <summary>
    /// Returns how many rows were actually skipped, advancing through sequences until num reaches
    /// zero.
    /// </summary>
    public int skipRows(int num)
    {
        int skippedRows=0;
        while(num>0 && currentRowSequence<rowSequences.Length)
        {
            int skipped=rowSequences[currentRowSequence].skipRows(num);
            skippedRows+=skipped;
            num-=skipped;
            // A finished sequence hands over as in getNextRows: wrapped and initialised.
            if(rowSequences[currentRowSequence].hasFinished())
            {
                currentRowSequence=(currentRowSequence+1)%rowSequences.Length;
                rowSequences[currentRowSequence].init();
            }
        }
        return skippedRows;
    }

    public List<TerrainRow> getNextRows(int desiredRows,bool onLeft,List<TerrainRow> prevRows,Vector3 initialPos)
    {
        // The current sequence may return fewer rows than desiredRows; only the returned count is
        // added to generated.
        List<TerrainRow> rowsToReturn=rowSequences[currentRowSequence].getNextRows(rowProducer,desiredRows,onLeft,initialPos,prevRows,generated);
        generated+=rowsToReturn.Count;
        if(rowSequences[currentRowSequence].hasFinished())
        {
            // After the last sequence, generation wraps back to the first sequence, which is
            // initialised again.
            currentRowSequence++;
            if(currentRowSequence>rowSequences.Length-1)
                currentRowSequence=0;
            rowSequences[currentRowSequence].init();
        }
        postprocessRows(rowsToReturn,prevRows);
        return rowsToReturn;
    }

    protected void postprocessRows(List<TerrainRow> newRows,List<TerrainRow> prevRows)
    {
        for(int i=0;i<rowPostprocessors.Length;i++)
        {
            rowPostprocessors[i].postprocess(newRows,prevRows);
        }
    }

    /// <summary>
    /// True once generated, including its initial offsets, reaches totalToGenerate; e.g. 60 offset
    /// rows plus 40 generated reach the default of 100.
    /// </summary>
    public bool hasFinished()
    {
        return generated>=totalToGenerate;
    }

}
