using System;
using System.Collections.Generic;

/// <summary>
/// A chapter of the main story with its hard-mode chapter.
/// </summary>
public class UIMainStoryData
{
    public UIMainStoryData(UIChapterData normalChapter, UIChapterData hardChapter)
    {
        this.normalChapter = normalChapter;
        this.hardChapter = hardChapter;
    }

    public UIChapterData normalChapter { get; private set; }
    public UIChapterData hardChapter { get; private set; }
}
