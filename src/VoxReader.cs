/*
 * Read runs from the inspector context menu and looks for VoxFiles/voxFile.vox relative to the
 * working directory. It prints every byte of that file as space-separated decimal numbers, or
 * prints a message when the file is absent.
 */
using System;
using UnityEngine;
using System.IO;

[Serializable]
public class VoxReader : MonoBehaviour
{
   public string voxFile;

   [ContextMenu("Read")]
   public void Read()
   {
      var path = "VoxFiles/" + voxFile + ".vox";

      object blockfile = null;

      if (File.Exists(path))
      {
         blockfile = File.OpenRead(path);

         var tmpdata2 = File.ReadAllBytes(path);

         var stringBytes = string.Empty;
         foreach(var v in tmpdata2)
            stringBytes += v + " ";

         print(stringBytes);


         //reader has been closed on the next line:
         ((FileStream)(blockfile)).Close();
      }
      else
      {
         //File Not Found;
         print(voxFile + ".vox -> fichier non trouvé");
      }
   }
}
