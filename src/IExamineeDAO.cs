/*
 * Declares queries over examinee numbers: a nullable maximum per exam client, a group value, and a
 * number.
 */
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Core.Data;
using System;

namespace IS.DaldeNia.DAL.Exam
{
    public interface IExamineeDAO
    {
        long? GetMaxNumber(long ExamClientId);
        Int64 GetGroupGOSTEHNADZOR(long ExamClientId);

        Int64 GetExamineeNumber();
    }
}
