-- Stand-in for the clinic's records databases (cs2002, jinryo01) and the central database (cpm),
-- with made-up sample rows. load.sh fills in the dates: {D2} is yesterday, {D1} another day of
-- the same month, {D7} seven days ago, {PD} a day of the month before; {M}, {PM} and {M7} are
-- their months.
SET GLOBAL sql_mode = 'NO_ENGINE_SUBSTITUTION';

DROP DATABASE IF EXISTS cs2002;
DROP DATABASE IF EXISTS jinryo01;
DROP DATABASE IF EXISTS cpm;
CREATE DATABASE cs2002;
CREATE DATABASE jinryo01;
CREATE DATABASE cpm;

CREATE USER IF NOT EXISTS 'clinic'@'%' IDENTIFIED BY 'clinic-local';
CREATE USER IF NOT EXISTS 'cpm'@'%' IDENTIFIED BY 'cpm-local';
GRANT ALL ON cs2002.* TO 'clinic'@'%';
GRANT ALL ON jinryo01.* TO 'clinic'@'%';
GRANT ALL ON cpm.* TO 'cpm'@'%';

-- ---------------------------------------------------------------- cs2002
USE cs2002;

CREATE TABLE hs (
  hs_saup varchar(2) NOT NULL PRIMARY KEY,
  hs_yoyangkiho varchar(8) NOT NULL,
  hs_sangho varchar(100) NOT NULL,
  hs_hospjuso varchar(200) NOT NULL,
  hs_hosppost varchar(6) NOT NULL,
  hs_tel varchar(20) NOT NULL,
  hs_faxno varchar(20) NOT NULL,
  hs_hosptype varchar(1) NOT NULL,
  hs_useclinicjinsave varchar(1) NOT NULL
);
INSERT INTO hs VALUES ('01', '12345678', '샘플내과의원', '서울특별시 중구 세종대로 1', '04524', '02-111-2222', '02-111-2223', 'C', 'N');

CREATE TABLE baselist (
  bl_code varchar(30) NOT NULL PRIMARY KEY,
  bl_value varchar(255) NOT NULL
);
INSERT INTO baselist VALUES ('KHEALTH_SENDDAYS', '1'), ('KHEALTH_RUNHM', '0600'), ('KHEALTH_ID', 'clinic01'), ('KHEALTH_PW', 'clinic01-pw');

CREATE TABLE wj (
  wj_chart varchar(8) NOT NULL PRIMARY KEY,
  wj_suname varchar(50) NOT NULL,
  wj_csuname varchar(50) NOT NULL,
  wj_sex varchar(1) NOT NULL,
  wj_birthday varchar(10) NOT NULL,
  wj_jumin varchar(255) NOT NULL,
  wj_juso varchar(200) NOT NULL,
  wj_post varchar(6) NOT NULL,
  wj_tel varchar(20) NOT NULL,
  wj_hptel varchar(20) NOT NULL
);
INSERT INTO wj VALUES
('00000001', '홍길동', '홍길동', 'M', '1980-01-01', '8001011234567', '서울특별시 종로구 1', '03000', '02-123-4567', '010-1234-5678'),
('00000002', '김영희', '김영희', 'F', '1975-05-05', '7505052345678', '경기도 수원시 2', '16000', '031-555-1234', ''),
('00000003', '이철수', '이철수', 'M', '1950-03-03', '5003031234567', '인천광역시 남동구 3', '21500', '', '010-3333-4444'),
('00000004', '', '', 'F', '1990-09-09', '9009092345678', '대전광역시 서구 4', '35200', '', '010-4444-5555'),
('00000005', '박민수', '박민수', 'M', '1985-12-12', '8512121234567', '부산광역시 해운대구 5', '48000', '', '010-5555-6666'),
('00000006', '최지우', '최지우', 'F', '1995-06-06', '9506062345678', '광주광역시 북구 6', '61000', '062-666-7777', '010-6666-7777');

CREATE TABLE dt (
  dt_code varchar(2) NOT NULL,
  dt_ymd varchar(8) NOT NULL,
  dt_name varchar(50) NOT NULL,
  dt_meonheo varchar(20) NOT NULL,
  dt_kwamok varchar(2) NOT NULL,
  PRIMARY KEY (dt_code, dt_ymd)
);
INSERT INTO dt VALUES ('01', '20200101', '김의사', '12345', '01');

CREATE TABLE kt (
  kt_code varchar(10) NOT NULL PRIMARY KEY,
  kt_myung varchar(50) NOT NULL
);
INSERT INTO kt VALUES ('1601', '내과'), ('1602', '신경과');

CREATE TABLE ys (
  ys_code varchar(20) NOT NULL PRIMARY KEY,
  ys_hmcode varchar(10) NOT NULL,
  ys_yakgu varchar(1) NOT NULL,
  ys_jungji varchar(8) NOT NULL,
  ys_danwi varchar(10) NOT NULL
);
INSERT INTO ys VALUES ('TYL', '0301', '3', '', '정'), ('AMX', '0302', '3', '', '캡슐'), ('INJ1', '0401', '3', '', 'ml'), ('OLD', '0301', '3', '20000101', '정');

CREATE TABLE jk (
  jk_code varchar(20) NOT NULL,
  jk_ymd varchar(8) NOT NULL,
  jk_ycode varchar(20) NOT NULL,
  jk_kormyung varchar(100) NOT NULL,
  PRIMARY KEY (jk_code, jk_ymd)
);
INSERT INTO jk VALUES
('TYL', '20200101', '643500010', '타이레놀정500mg'),
('AMX', '20200101', '645400020', '아목시실린캡슐250mg'),
('INJ1', '20200101', '655500030', '생리식염주사액'),
('CBC', '20200101', 'B1010', '일반혈액검사'),
('GLU', '20200101', 'B2010', '혈당검사'),
('CXR', '20200101', 'G2101', '흉부 X-선 촬영');

CREATE TABLE br (
  br_code varchar(10) NOT NULL,
  br_mcode varchar(2) NOT NULL,
  br_myung varchar(100) NOT NULL,
  PRIMARY KEY (br_code, br_mcode)
);
INSERT INTO br VALUES ('3TID', '03', '1일 3회 식후 30분'), ('1QD', '04', '1일 1회 정맥주사');

CREATE TABLE it (
  it_chart varchar(8) NOT NULL,
  it_ibymd varchar(8) NOT NULL,
  PRIMARY KEY (it_chart, it_ibymd)
);
INSERT INTO it VALUES ('00000003', '{PD}');

CREATE TABLE ich (
  ch_chart varchar(8) NOT NULL,
  ch_ibymd varchar(8) NOT NULL,
  ch_gubun varchar(1) NOT NULL,
  ch_jabo varchar(1) NOT NULL,
  ch_startymd varchar(8) NOT NULL,
  ch_endymd varchar(8) NOT NULL
);
INSERT INTO ich VALUES ('00000003', '{PD}', '0', '0', '{PD}', '');

-- Lab orders (gd03) and the order rows with their results (ch): ch_gubun '03' lab, '04' radiology.
CREATE TABLE gd03 (
  gd_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  gd_jrauto bigint NOT NULL,
  gd_chart varchar(8) NOT NULL,
  gd_ymd varchar(8) NOT NULL,
  gd_yuhyung varchar(2) NOT NULL,
  gd_jinchal varchar(2) NOT NULL,
  gd_dc varchar(1) NOT NULL DEFAULT ''
);
INSERT INTO gd03 (gd_auto, gd_jrauto, gd_chart, gd_ymd, gd_yuhyung, gd_jinchal) VALUES
(1, 1, '00000001', '{D2}', '00', '01'),
(2, 5, '00000005', '{D2}', '00', '01');

CREATE TABLE ch (
  ch_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ch_gdauto bigint NOT NULL,
  ch_jrauto bigint NOT NULL,
  ch_jyauto bigint NOT NULL,
  ch_chart varchar(8) NOT NULL,
  ch_ymd varchar(8) NOT NULL,
  ch_gubun varchar(2) NOT NULL,
  ch_dup int NOT NULL,
  ch_yscode varchar(20) NOT NULL,
  ch_myung varchar(100) NOT NULL,
  ch_submyung varchar(100) NOT NULL,
  ch_values varchar(255) NOT NULL,
  ch_jungsang varchar(100) NOT NULL,
  ch_dc varchar(1) NOT NULL DEFAULT ''
);
INSERT INTO ch (ch_auto, ch_gdauto, ch_jrauto, ch_jyauto, ch_chart, ch_ymd, ch_gubun, ch_dup, ch_yscode, ch_myung, ch_submyung, ch_values, ch_jungsang) VALUES
(1, 1, 1, 3, '00000001', '{D2}', '03', 1, 'CBC', '일반혈액검사', 'CBC', '정상', '정상'),
(2, 0, 1, 4, '00000001', '{D2}', '04', 2, 'CXR', '흉부 X-선 촬영', '', '', ''),
(3, 2, 5, 6, '00000005', '{D2}', '03', 1, 'GLU', '혈당검사', '공복혈당', '', '70-110 mg/dL'),
(4, 0, 5, 8, '00000005', '{D2}', '04', 2, 'CXR', '흉부 X-선 촬영', '', '', '');

CREATE TABLE la{M} (
  la_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  la_chauto bigint NOT NULL,
  la_dup int NOT NULL,
  la_subcode varchar(20) NOT NULL,
  la_submyung varchar(100) NOT NULL,
  la_values varchar(100) NOT NULL,
  la_jungsang varchar(100) NOT NULL,
  la_dc varchar(1) NOT NULL DEFAULT ''
);
INSERT INTO la{M} (la_chauto, la_dup, la_subcode, la_submyung, la_values, la_jungsang) VALUES
(1, 1, 'WBC', '백혈구', '6.5', '4.0-10.0'),
(1, 2, 'HGB', '혈색소', '14.2', '13.0-17.0');

CREATE TABLE ak (
  ak_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ak_jrauto bigint NOT NULL,
  ak_jyauto bigint NOT NULL,
  ak_chart varchar(8) NOT NULL,
  ak_accessnumber varchar(30) NOT NULL
);
INSERT INTO ak (ak_jrauto, ak_jyauto, ak_chart, ak_accessnumber) VALUES (1, 4, '00000001', 'ACC{D2}001'), (5, 8, '00000005', 'ACC{D2}002');

CREATE TABLE breport (
  bp_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  bp_jrauto bigint NOT NULL,
  bp_jyauto bigint NOT NULL,
  bp_chart varchar(8) NOT NULL,
  bp_result text NOT NULL
);
INSERT INTO breport (bp_jrauto, bp_jyauto, bp_chart, bp_result) VALUES (1, 4, '00000001', '양측 폐야 깨끗함. 특이소견 없음.'), (5, 8, '00000005', '심비대 소견 없음.');

-- ---------------------------------------------------------------- jinryo01 (saup 01)
USE jinryo01;

CREATE TABLE jr{M} (
  jr_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  jr_saup varchar(2) NOT NULL,
  jr_chart varchar(8) NOT NULL,
  jr_suname varchar(50) NOT NULL,
  jr_weibgu varchar(1) NOT NULL,
  jr_ymd varchar(8) NOT NULL,
  jr_yuhyung varchar(2) NOT NULL,
  jr_jinchal varchar(2) NOT NULL,
  jr_stat varchar(1) NOT NULL,
  jr_dc varchar(1) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS jr{M7} LIKE jr{M};
-- weibgu '2' outpatient (stat '1' emergency), '1' inpatient.
INSERT INTO jr{M} (jr_auto, jr_saup, jr_chart, jr_suname, jr_weibgu, jr_ymd, jr_yuhyung, jr_jinchal, jr_stat) VALUES
(1, '01', '00000001', '홍길동', '2', '{D2}', '00', '01', '0'),
(2, '01', '00000002', '김영희', '2', '{D2}', '00', '01', '1'),
(3, '01', '00000003', '이철수', '1', '{D2}', '00', '01', '0'),
(4, '01', '00000004', '', '2', '{D2}', '00', '01', '0'),
(5, '01', '00000005', '박민수', '2', '{D2}', '00', '01', '0'),
(6, '01', '00000002', '김영희', '2', '{D1}', '00', '01', '0');
INSERT INTO jr{M7} (jr_auto, jr_saup, jr_chart, jr_suname, jr_weibgu, jr_ymd, jr_yuhyung, jr_jinchal, jr_stat) VALUES
(7, '01', '00000006', '최지우', '2', '{D7}', '00', '01', '0');

CREATE TABLE js{M} (
  js_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  js_jrauto bigint NOT NULL,
  js_saup varchar(2) NOT NULL,
  js_chart varchar(8) NOT NULL,
  js_weibgu varchar(1) NOT NULL,
  js_yuhyung varchar(2) NOT NULL,
  js_jinchal varchar(2) NOT NULL,
  js_ymd varchar(8) NOT NULL,
  js_dup int NOT NULL,
  js_skcode varchar(20) NOT NULL,
  js_etc4 varchar(200) NOT NULL,
  js_specialcode varchar(10) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS js{PM} LIKE js{M};
CREATE TABLE IF NOT EXISTS js{M7} LIKE js{M};
INSERT INTO js{M} (js_jrauto, js_saup, js_chart, js_weibgu, js_yuhyung, js_jinchal, js_ymd, js_dup, js_skcode, js_etc4) VALUES
(1, '01', '00000001', '2', '00', '01', '{D2}', 1, 'J00', '급성 비인두염[감기]'),
(1, '01', '00000001', '2', '00', '01', '{D2}', 2, 'E11.9', '합병증을 동반하지 않은 2형 당뇨병'),
(2, '01', '00000002', '2', '00', '01', '{D2}', 1, 'S93.4', '발목의 염좌 및 긴장'),
(3, '01', '00000003', '1', '00', '01', '{D2}', 1, 'I63.9', '상세불명의 뇌경색증'),
(4, '01', '00000004', '2', '00', '01', '{D2}', 1, 'J00', '급성 비인두염[감기]'),
(5, '01', '00000005', '2', '00', '01', '{D2}', 1, 'R73.0', '비정상 포도당부하검사'),
(6, '01', '00000002', '2', '00', '01', '{D1}', 1, 'M54.5', '요통');
INSERT INTO js{PM} (js_jrauto, js_saup, js_chart, js_weibgu, js_yuhyung, js_jinchal, js_ymd, js_dup, js_skcode, js_etc4) VALUES
(3, '01', '00000003', '1', '00', '01', '{PD}', 1, 'I10', '본태성(원발성) 고혈압');
INSERT INTO js{M7} (js_jrauto, js_saup, js_chart, js_weibgu, js_yuhyung, js_jinchal, js_ymd, js_dup, js_skcode, js_etc4) VALUES
(7, '01', '00000006', '2', '00', '01', '{D7}', 1, 'K29.7', '상세불명의 위염');

CREATE TABLE jy{M} (
  jy_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  jy_jrauto bigint NOT NULL,
  jy_ymd varchar(8) NOT NULL,
  jy_yuhyung varchar(2) NOT NULL,
  jy_jinchal varchar(2) NOT NULL,
  jy_dup int NOT NULL,
  jy_yscode varchar(20) NOT NULL,
  jy_myung varchar(100) NOT NULL,
  jy_yongbup varchar(10) NOT NULL,
  jy_hcode varchar(2) NOT NULL,
  jy_wecode varchar(1) NOT NULL,
  jy_ilto double NOT NULL,
  jy_haesu int NOT NULL,
  jy_chongto int NOT NULL,
  jy_dc varchar(1) NOT NULL DEFAULT ''
);
INSERT INTO jy{M} (jy_auto, jy_jrauto, jy_ymd, jy_yuhyung, jy_jinchal, jy_dup, jy_yscode, jy_myung, jy_yongbup, jy_hcode, jy_wecode, jy_ilto, jy_haesu, jy_chongto) VALUES
(1, 1, '{D2}', '00', '01', 1, 'TYL', '', '3TID', '03', '2', 3, 3, 3),
(2, 1, '{D2}', '00', '01', 2, 'OLD', '', '3TID', '03', '2', 3, 3, 3),
(3, 1, '{D2}', '00', '01', 3, 'CBC', '일반혈액검사', '', '02', '1', 1, 1, 1),
(4, 1, '{D2}', '00', '01', 4, 'CXR', '흉부 X-선 촬영', '', '05', '1', 1, 1, 1),
(5, 2, '{D2}', '00', '01', 1, 'AMX', '아목시실린', '3TID', '03', '2', 1.5, 3, 5),
(6, 5, '{D2}', '00', '01', 1, 'GLU', '혈당검사', '', '02', '1', 1, 1, 1),
(7, 3, '{D2}', '00', '01', 1, 'INJ1', '', '1QD', '04', '1', 100, 1, 1),
(8, 5, '{D2}', '00', '01', 2, 'CXR', '흉부 X-선 촬영', '', '05', '1', 1, 1, 1);

-- ---------------------------------------------------------------- cpm (central)
USE cpm;

CREATE TABLE cs (
  cs_gubun varchar(3) NOT NULL,
  cs_code varchar(20) NOT NULL,
  cs_oauthpwd varchar(255) NOT NULL,
  PRIMARY KEY (cs_gubun, cs_code)
);

CREATE TABLE eclickfiles (
  ef_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ef_filename varchar(100) NOT NULL,
  ef_path varchar(200) NOT NULL DEFAULT '',
  ef_fileversion varchar(20) NOT NULL,
  ef_file longblob,
  ef_lastwritetime datetime
);

CREATE TABLE installfilepaths (
  if_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  if_gubun varchar(20) NOT NULL,
  if_filename varchar(100) NOT NULL,
  if_directory varchar(200) NOT NULL DEFAULT ''
);

CREATE TABLE khealth_lst (
  kl_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  kl_yoyangkiho varchar(8) NOT NULL,
  kl_ymd varchar(8) NOT NULL,
  kl_computer varchar(50) NOT NULL,
  kl_ip varchar(50) NOT NULL,
  kl_complete int NOT NULL,
  kl_senddate datetime,
  kl_test int NOT NULL,
  kl_successcount int NOT NULL,
  kl_failcount int NOT NULL,
  kl_version varchar(20) NOT NULL
);

CREATE TABLE khealth_err (
  ke_auto bigint NOT NULL AUTO_INCREMENT PRIMARY KEY,
  ke_yoyangkiho varchar(8) NOT NULL,
  ke_ymd varchar(8) NOT NULL,
  ke_version varchar(20) NOT NULL,
  ke_chart varchar(8) NOT NULL,
  ke_errortype varchar(100) NOT NULL,
  ke_error text NOT NULL,
  ke_test int NOT NULL,
  ke_error_dtl longtext
);
