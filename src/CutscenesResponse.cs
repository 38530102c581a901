/*
 * Response wrappers carrying either one cutscene or a list of cutscenes.
 */
using System.Collections.Generic;

public class CutsceneResponse : CommonResponse
{
    public CutsceneData data;
}

public class CutsceneListResponse : CommonResponse
{
    public List<CutsceneData> data;
}
